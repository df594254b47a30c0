using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using System;
using System.Collections.Generic;

namespace Evsatro.Utilities.Verification
{
    /// <summary>
    /// Provide a base verification of all the components (Libraries/DeviceList/LicensesManager) and the properties of the aplication 
    /// (devices, IO's and redundant, including Activation in Libraries manager)
    /// </summary>
    public interface IVerifier
    {
        /// <summary>
        /// Verifies if there are differences between description or tag in Libraries or in DeviceList
        /// </summary>
        bool IgnoreTagAndDescriptions { get; }

        /// <summary>
        /// Create an error message, and verify the state of the project.
        /// </summary>
        IMessage NotifyError(Guid objectId, string message);

        /// <summary>
        /// Create a warning message.
        /// </summary>
        IMessage NotifyWarning(Guid objectId, string message);

        /// <summary>
        /// Create an information message
        /// </summary>
        IMessage NotifyInformation(Guid objectId, string message);

        /// <summary>
        /// Removes changes in Categories or Layout on Libraries/Devicelist
        /// </summary>
        void ResetLibraryLayout();

        /// <summary>
        /// Sets the block libraries.
        /// </summary>
        /// <param name="categories">The categories to block.</param>
        /// <param name="block">if set to <c>true</c> [block] the categories, false to unblock them.</param>
        void BlockLibraryBands(int[] categories, bool block);

        /// <summary>
        /// Sets the block for the potential issues with devices.
        /// </summary>
        /// <param name="deviceIdList">The device identifiers to block.</param>
        /// <param name="block">if set to <c>true</c> [block] the devices, false to unblock them.</param>
        void BlockLibraryDevices(string[] deviceIdList, bool block);

        /// <summary>
        /// Sets the message data.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="data">The data to send.</param>
        void SetMessageData(IMessage message, object data);

        /// <summary>
        /// Verifies the IO connector parameters in Verify project.
        /// </summary>
        /// <param name="deviceObject">The device object.</param>
        IEnumerable<ParameterVerificationResult> VerifyConnectorParameters(IDeviceObject9 deviceObject);
    }
}
