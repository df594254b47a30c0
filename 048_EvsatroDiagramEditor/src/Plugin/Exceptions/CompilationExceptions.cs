using System;

namespace Evsatro.DiagramEditor.Plugin.Exceptions
{
    /// <summary>
	/// This exception class should be the base class of all exceptions which indicates 
	/// that noting should be done since the project is already is some wrong state. 
	/// </summary>
	[Serializable]
    public abstract class NoActionException : Exception
    {
        /// <summary>
        /// These exceptions carry no message of their own; a thrown one signals that nothing
        /// further should be done.
        /// </summary>
        protected NoActionException()
        {
        }

        protected NoActionException(Exception innerException) : base(string.Empty, innerException)
        {
        }
    }

    /// <summary>
    /// General exception to throw if failed to insert or remove a device.
    /// </summary>
    [Serializable]
    public class UnableToInsertOrRemoveDeviceException : NoActionException
    {
        private Guid _deviceId;

        /// <summary>
        /// Keeps the failing cause together with the device whose insertion or removal failed.
        /// </summary>
        public UnableToInsertOrRemoveDeviceException(Exception innerException, Guid deviceId) : base(innerException)
        {
            _deviceId = deviceId;
        }

        public Guid DeviceId
        {
            get { return _deviceId; }
        }
    }

    /// <summary>
    /// Exception which is thrown when Paste Operation is cancelled.
    /// </summary>
    [Serializable]
    public class UnableToPasteObjectException : NoActionException
    {
        public UnableToPasteObjectException()
        {
        }
    }

    [Serializable]
    public class StopCompilationException : NoActionException
    {
        /// <summary>
        /// Thrown to stop a compilation with no further action taken.
        /// </summary>
        public StopCompilationException() : base()
        {
        }
    }
}
