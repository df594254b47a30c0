using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>An object that references an image pool item.</summary>
    public interface IObjectInfo
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }
    }
}
