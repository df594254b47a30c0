using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// One finding of the consistency check of an element's input actions: its text and
    /// severity, the source position, the number of the action, and whether an equal finding is
    /// reported once only.
    /// </summary>
    public interface IInputActionConsistencyCheckResult
    {
        string Message { get; }

        Severity Severity { get; }

        long Position { get; }

        int ActionNr { get; }

        bool AvoidDuplicates { get; }
    }
}
