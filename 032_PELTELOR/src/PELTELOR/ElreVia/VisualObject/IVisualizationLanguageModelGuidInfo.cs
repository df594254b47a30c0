using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The guids of the language model entries generated for a visualization.</summary>
    public interface IVisualizationLanguageModelGuidInfo
    {
        Guid VisuInputsFBGuid { get; }
    }
}
