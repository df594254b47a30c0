namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>How an element shows a referenced image.</summary>
    public enum ScaleType
    {
        None,
        Anisotropic,
        Fixed,
        InText,
        ToText
    }
}
