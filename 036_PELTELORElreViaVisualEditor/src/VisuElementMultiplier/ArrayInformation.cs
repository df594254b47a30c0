namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    /// <summary>
    /// The array (its dimensions) that an element's binding names through the multiplier's index
    /// placeholders. The entries share one instance found during the analysis.
    /// </summary>
    internal class ArrayInformation
    {
    }
}
