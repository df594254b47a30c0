namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    /// <summary>
    /// Written from its callers: an element's configuration names an array that the multiplier
    /// cannot index like the others; the command reports its incompatible-array error.
    /// </summary>
    internal class IncompatibleArrayException : System.Exception
    {
    }
}
