namespace Evsatro.Utilities.Print
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Evsatro.Resources;

    /// <summary>
    /// An exception that occurs when the object on PrintJob can't fit on the paper.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "TODO: Fix and remove this when possible.")]
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "This class is not meant to be serialized.")]
    public class NotEngouhWidthException : System.Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotEngouhWidthException"/> class.
        /// </summary>
        /// <param name="objectName">The name of the object that is being printed.</param>
        public NotEngouhWidthException(string objectName)
            : base(string.Format(CultureInfo.InvariantCulture, Strings.NotEngouhWidthException_Message, objectName))
        {
        }
    }
}
