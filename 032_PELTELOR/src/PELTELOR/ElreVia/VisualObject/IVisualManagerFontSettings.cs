namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The visualisation manager's font settings of all its visualisations.</summary>
    public interface IVisualManagerFontSettings
    {
        /// <summary>Whether a text box reduces its font size until the text fits.</summary>
        bool AutoFontSizeReduction { get; }
    }
}
