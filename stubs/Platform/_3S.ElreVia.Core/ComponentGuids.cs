// Stand-in for the host platform: the type guids of the host's own components that plug-ins create by guid.
using System;

namespace _3S.ElreVia.Core
{
    public static class ComponentGuids
    {
        /// <summary>The category of the compile messages (the stand-in's CompileMessageCategory).</summary>
        public static readonly Guid CompileMessageCategoryGuid = new Guid("{54ad32db-13d9-40e8-8abc-0bffd4a10442}");
    }
}
