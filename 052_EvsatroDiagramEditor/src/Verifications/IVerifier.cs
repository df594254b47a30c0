namespace Evsatro.DiagramEditor.Verifications
{
    using global::_3S.ElreVia.Core.Messages;
    using global::_3S.ElreVia.DeviceObject;
    using Evsatro.Utilities.Verification;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Service handed to verifiers for reporting messages and blocking library entries.
    /// </summary>
    public interface IVerifier
    {
        ILegacyVerifyContext Context { get; }
        bool IgnoreTagAndDescriptions { get; }
        /// <summary>
        /// Messages are tied to the object whose GUID is passed, so they point back to that object.
        /// </summary>
        IMessage NotifyError(Guid objectId, string message);
        IMessage NotifyWarning(Guid objectId, string message);
        IMessage NotifyInformation(Guid objectId, string message);

        /// <summary>
        /// Undoes the blocking of library bands and devices.
        /// </summary>
        void ResetLibraryLayout();

        /// <summary>
        /// set the specified categories blocked or unblocked to use them.
        /// </summary>
        /// <param name="categories">array of categories.</param>
        /// <param name="block">if set to <c>true</c> the categories will be blocked; otherwise the categories will be enabled.</param>
        void BlockLibraryBands(int[] categories, bool block);

        /// <summary>
        /// Works like BlockLibraryBands, but takes device ids instead of category numbers.
        /// </summary>
        void BlockLibraryDevices(string[] deviceIdList, bool block);

        [Obsolete("This method gives a wrong comprehension of how Message Storage works and should not be used anymore.")]
        void SetMessageData(IMessage message, Object data);

        /// <summary>
        ///     Verifies the connector parameters of a <c>DeviceObject</c>.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        /// <returns>All parameter verification results.</returns>
        [Obsolete("This method will be removed. It is no more used by any DD.")]
        IEnumerable<ParameterVerificationResult> VerifyConnectorParameters(IDeviceObject9 deviceObject);
    }
}
