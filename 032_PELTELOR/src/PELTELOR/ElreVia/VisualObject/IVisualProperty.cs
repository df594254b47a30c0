using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The visualization's properties as its users read them (the property {477D844B} of its meta object).</summary>
    public interface IVisualProperty : IObjectProperty
    {
        VisualUsageType UsageType { get; set; }
    }

    public interface IVisualProperty2 : IVisualProperty
    {
        VisualVisuSizeMode VisuSizeMode { get; set; }

        Size Size { get; set; }
    }

    public interface IVisualProperty3 : IVisualProperty2
    {
        bool Internal { get; set; }
    }

    public interface IVisualProperty4 : IVisualProperty3
    {
        bool DialogIsOpaque { get; set; }

        bool DialogIsOpaqueIsSet { get; set; }
    }
}
