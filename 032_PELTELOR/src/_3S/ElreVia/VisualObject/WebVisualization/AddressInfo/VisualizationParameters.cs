namespace PELTELOR.ElreVia.VisualObject.WebVisualization.AddressInfo
{
    /// <summary>The parameters a web visualisation's address snippets are collected with (no member is read).</summary>
    internal class VisualizationParameters
    {
    }
}
