namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Takes the errors and warnings a constraint checker finds in a visualization.</summary>
    public interface IVisualErrorHandler
    {
        /// <summary>Reports the message at the source position (element and type node) it concerns.</summary>
        void AddError(VisualErrorSeverity severity, string stMessage, long lSourcePosition);
    }
}
