using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A checker cache that knows the project and application of its visualization manager.</summary>
    public interface IVisualConstraintCheckerCache2 : IVisualConstraintCheckerCache
    {
        int ProjectHandle { get; }

        Guid ApplicationGuid { get; }
    }
}
