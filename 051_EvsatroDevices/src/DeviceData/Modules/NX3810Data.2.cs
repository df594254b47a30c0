using System;
using System.Drawing.Design;
using Key;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.DeviceData.Modules
{
    /// <summary>
    /// Represents NX3810 device data
    /// </summary>
    [Serializable]
    public class NX3810Data : ModuleDataBase, IVerifiableOnCompilation
    {
        /// <summary>
        /// The NX3810 module type
        /// </summary>
        public const int ModuleType = 63810;

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3810Data"/> class.
        /// </summary>
        public NX3810Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX3810Data"/> class
        /// </summary>
        /// <param name="uniqueId">Represents the unique In-tab-ID</param>
        /// <param name="configuration">The configuration this instance belongs to</param>
        public NX3810Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
        #region Verify
        /// <summary>
        /// Verifies the device on event IVerifiableOnCompilation
        /// </summary>
        /// <param name="verifier">The verifier instance to call methods to notify device errors and warnings</param>
        /// <param name="afterCompile">if set to <c>true</c> verification is done after compilation</param>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // Before compilation only the I/O descriptions are checked, and the base checks are
            // skipped.
            if (!afterCompile)
            {
                DeviceHelper.VerifyIODescriptionsOfDevices(this, verifier);
            }
            else
            {
                // After compilation only the base verification runs, so the I/O description check
                // is not repeated.
                base.Verify(verifier, afterCompile);
            }
        }
        #endregion
    }
}
