namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// A value of an element that stands for an entry of the visualisation's style, known there by its name, with the
    /// value taken where the style lacks it. Written from its callers (032's VarAssignGeneratorVisitor).
    /// </summary>
    public interface INamedStyleObject
    {
        string CanonicalName { get; }

        object FallbackValue { get; }
    }
}
