using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A message about the interface of a visualisation, with its source position.</summary>
    public interface IVisualInterfaceErrorMessage
    {
        long SourcePosition { get; }

        string Message { get; }

        Severity Severity { get; }
    }
}
