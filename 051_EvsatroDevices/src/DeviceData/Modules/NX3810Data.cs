/*
 * Module data whose compile verification splits on afterCompile: before compilation it checks I/O
 * descriptions through DeviceHelper in place of the base check, after compilation only the base
 * check runs.
 */
using System;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.DiagramEditor.Verifications;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX3810Data : ModuleDataBase, IVerifiableOnCompilation
    {
        public const int ModuleType = 63810;

        #region Methods

        #region structors

        public NX3810Data() { }

        public NX3810Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        { }

        #endregion structors

        #region overrides

        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // Returning here keeps base.Verify from ever running before compilation.
            if (!afterCompile)
            {
                DeviceHelper.VerifyIODescriptionsOfDevices(this, verifier);
                return;
            }
            else
                base.Verify(verifier, afterCompile);
        }

        #endregion overrides
        #endregion Methods
    }
}
