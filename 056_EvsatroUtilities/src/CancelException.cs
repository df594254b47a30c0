using System;
using System.Globalization;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Class to catch exceptions to CancelExceptions.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "TODO: Fix and remove this when possible.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "This class is not meant to be serialized.")]
    public class CancelException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CancelException"/> class with a formatted message.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">Arguments of the exception.</param>
        public CancelException(string format, params object[] args)
         : this(string.Format(CultureInfo.InvariantCulture, format, args))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelException"/> class.
        /// </summary>
        /// <param name="message">Text message thrown.</param>
        public CancelException(string message)
         : base(message)
        {
        }
    }
}
