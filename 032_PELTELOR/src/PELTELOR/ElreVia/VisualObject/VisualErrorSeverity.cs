namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>How grave a constraint checker's finding is.</summary>
    public enum VisualErrorSeverity
    {
        Warning,
        Error
    }
}
