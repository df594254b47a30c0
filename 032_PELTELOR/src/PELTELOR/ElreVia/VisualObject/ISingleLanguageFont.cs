namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The font one language's texts are shown with in the visualisations, and the factor their size is scaled by
    /// (1.0 leaves it as it is).
    /// </summary>
    public interface ISingleLanguageFont
    {
        string Language { get; }

        string Fontname { get; }

        float SizeFactor { get; }
    }
}
