/*
 * Runs the consistency checks for one adjacent pair of NX5001 modules and reports each failed
 * check as an error attached to the first module's object. The checks are independent, so one pair
 * can produce several errors.
 */
using System.Globalization;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Verifications.NX5001Verifiers
{
    public class RedundancyPair
    {
        public RedundancyPair(DeviceVerifier firstVerifier, DeviceVerifier secondVerifier, IVerifier verifier)
        {
            this.FirstDevice = firstVerifier;
            this.SecondDevice = secondVerifier;
            this.Verifier = verifier;
        }

        public DeviceVerifier FirstDevice { get; set; }

        public DeviceVerifier SecondDevice { get; set; }

        private IVerifier Verifier { get; }

        public void Verify()
        {
            this.NotifySecondDeviceRedundantError();
            this.NotifySecondDeviceChildrenError();
            this.VerifyConfiguration(2147483653L, Evsatro.DiagramEditor.StringsLocal.RedundancyDiagnosticStartAddressAreaError);
            this.VerifyConfiguration(2147483657L, Evsatro.DiagramEditor.StringsLocal.RedundancyIdentificationError);
            this.VerifyConfiguration(2147483655L, Evsatro.DiagramEditor.StringsLocal.RedundancyFailureModeError);
        }

        private void VerifyConfiguration(long parameterId, string message)
        {
            int value1;
            var value1Available = AP.ParameterHelper.TryGetInt32Value(this.FirstDevice.CytatroConnector, parameterId, out value1);
            // Both values must be readable and equal: 1 and 1 pass, while 1 and 2 or a failed read
            // on either side report the error.
            bool value2Available = AP.ParameterHelper.TryGetInt32Value(this.SecondDevice.CytatroConnector, parameterId, out int value2) && value1Available;
            bool isCorrectConfiguration = value2Available && value1 == value2;
            // The message format gets the first module's slot as {0} and the second's as {1}.
            string specificMessage = string.Format(CultureInfo.InvariantCulture, message, this.FirstDevice.Slot, this.SecondDevice.Slot);
            this.NotifyConfigurationError(isCorrectConfiguration, specificMessage);
        }

        private void NotifySecondDeviceChildrenError()
        {
            // Any child object under the second module triggers the error.
            bool secondDeviceHasChild = this.SecondDevice.Stub.SubObjectGuids.Length != 0;
            string message = string.Format(CultureInfo.InvariantCulture, Evsatro.DiagramEditor.StringsLocal.RedundancyNetworkChildError);
            this.NotifyConfigurationError(!secondDeviceHasChild, message);
        }

        private void NotifySecondDeviceRedundantError()
        {
            // This passes only when the second device reads true for this parameter; a failed read
            // counts as false and reports the error.
            bool isSecondDeviceRedundant = AP.ParameterHelper.TryGetBoolValue(this.SecondDevice.CytatroConnector, 2147483658L, out bool value) && value;
            this.NotifyConfigurationError(isSecondDeviceRedundant, Evsatro.DiagramEditor.StringsLocal.RedundancyNetworkConfiguration);
        }

        private void NotifyConfigurationError(bool isCorrectConfig, string message)
        {
            // The flag names the passing case, so the error is sent only when it is false.
            if (!isCorrectConfig)
            {
                this.Verifier.NotifyError(this.FirstDevice.Stub.ObjectGuid, message);
            }
        }
    }
}
