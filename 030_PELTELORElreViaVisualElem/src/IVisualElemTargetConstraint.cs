using System;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>How a target constraint of an element's property is kept.</summary>
    [Flags]
    public enum VisualElemTargetContraintFlags
    {
        None = 0,
        SaveValue = 1
    }

    /// <summary>
    /// A constraint of the target on one property of the visual elements: the property's name,
    /// the elements it applies to, and whether it is in force.
    /// </summary>
    public interface IVisualElemTargetConstraint
    {
        string Name { get; }

        string ElementList { get; }

        object Tag { get; }

        VisualElemTargetContraintFlags Flag { get; }

        bool Active { get; set; }
    }
}
