namespace CodeBase.Helper
{
    /// <summary>
    /// The error a check gives for a field: the full text (with the field) and the short one;
    /// both empty when the check passed.
    /// </summary>
    public class ErrorMessage
    {
        public ErrorMessage(string fullMessage, string shortMessage)
        {
            FullMessage = fullMessage;
            ShortMessage = shortMessage;
        }

        public string FullMessage { get; }

        public string ShortMessage { get; }
    }
}
