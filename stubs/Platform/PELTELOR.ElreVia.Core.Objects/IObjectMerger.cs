// Stand-in for the host platform: merges an object brought in (a copy, an import) into an object of the project.
using System;

namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IObjectMerger
    {
        void Merge(IObject sourceObject, int nTargetProjectHandle, Guid targetObjectGuid);
    }
}
