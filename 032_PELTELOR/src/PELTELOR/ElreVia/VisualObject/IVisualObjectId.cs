using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A visualisation by its project and object GUID, as the collectors and the instantiation hand it on.</summary>
    public interface IVisualObjectId
    {
        int ProjectHandle { get; }

        Guid VisualObject { get; }
    }
}
