// Stand-in for the host platform: progress callbacks of the component manager.
using System;

namespace _3S.ElreVia.Core.Components
{
    public delegate void InitializePlugInCacheCallback(string fileName, int currentPlugIn, int totalPlugIns);

    public delegate void CreateSystemInstancesCallback(PlugInName name, Guid typeGuid, int currentType, int totalTypes);
}
