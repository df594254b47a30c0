using System;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A finding of the constraint checks: its text and severity, its source position in the checked
    /// visualization (named by its message guid pragma), and the visualization manager it was found for.
    /// </summary>
    internal class VisualError
    {
        public VisualError(VisualErrorSeverity severity, string stMessage, long lPosition, string stMessageGuidPragma, int nProjectHandle, Guid gdObject)
        {
            Severity = severity;
            Message = stMessage;
            Position = lPosition;
            MessageGuidPragma = stMessageGuidPragma;
            ProjectHandle = nProjectHandle;
            ObjectGuid = gdObject;
        }

        public VisualErrorSeverity Severity { get; private set; }

        public string Message { get; private set; }

        public long Position { get; private set; }

        public string MessageGuidPragma { get; private set; }

        public int ProjectHandle { get; private set; }

        public Guid ObjectGuid { get; private set; }
    }
}
