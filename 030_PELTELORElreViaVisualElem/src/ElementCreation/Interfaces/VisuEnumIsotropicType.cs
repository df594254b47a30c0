namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>How an element scales its content: keeping its proportions (fitting or filling) or not.</summary>
    public enum VisuEnumIsotropicType
    {
        visuAnisotropic,
        visuIsotropicAll,
        visuIsotropicFit
    }
}
