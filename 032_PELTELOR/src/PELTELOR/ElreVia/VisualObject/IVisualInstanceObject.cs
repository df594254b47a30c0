using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// An object that stands for an instance of a visualisation (by the visualisation's identification).
    /// Written from its caller (the visualisation collector, which follows such instances to the
    /// visualisations they use).
    /// </summary>
    public interface IVisualInstanceObject : IObject
    {
        /// <summary>Whether the visualisation the instance stands for still exists.</summary>
        bool ExistsVisualObject();

        /// <summary>The visualisation the instance stands for.</summary>
        IMetaObjectStub VisualObjectStub { get; }

        /// <summary>The identification of the visualisation the instance stands for.</summary>
        IVisualObjectIdentification VisualizationIdentification { get; }
    }
}
