/*
 * CPU data whose library handling concerns only the Profibus device: PrepareLayout resets the
 * library and blocks Profibus once more than one is configured. It runs on project init when not
 * loaded, on layout switches, and on add or remove events for a Profibus device or, when added,
 * for this CPU. Compile-time Verify checks the rack slot and interval tasks; no band is blocked
 * and the rack count is not checked.
 */
using System;
using System.Globalization;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Resources;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX3020Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch, IVerifiableOnCommonEvents
    {
        #region Methods

        #region structors

        public NX3020Data() { }

        public NX3020Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        { }

        #endregion structors

        #region overrides

        public override int CPUConnectorModuleType => 63020;

        #region IVerifiableOnProjectInit

        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // Rebuild only when loaded is false.
            if (!loaded)
            {
                PrepareLayout(verifier);
            }
        }
        #endregion IVerifiableOnProjectInit

        #region IVerifiableOnLayoutSwitch

        /// <summary>
        /// Rebuilds on every layout switch, whichever view is visible.
        /// </summary>
        public void Verify(IVerifier verifier, IEditorView visibleEditorView)
        {
            PrepareLayout(verifier);
        }

        #endregion IVerifiableOnLayoutSwitch 

        #region  IVerifiableOnCommonEvents


        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {
            switch (e.EventType)
            {
                case CommonEventType.Added:
                    // e.Device is not tested here, so the rebuild runs whether or not the added
                    // device is already in the configuration.
                    if (e.ObjectId.Equals(UniqueId) ||
                        (e.DeviceIdentification != null &&
                         e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal))) //Device is added just now and not included in the Configuration yet.
                    {
                        PrepareLayout(verifier);
                    }
                    break;

                case CommonEventType.Removed:
                    // Only Profibus removals rebuild; removing this CPU leaves the library as is.
                    if (e.DeviceIdentification != null &&
                        e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal))
                    {
                        PrepareLayout(verifier);
                    }
                    break;
                case CommonEventType.Updated:
                    //there is no action at CommonEventType.Updated event until now for CpuDataBase (NX3020Data has no physical change on Updating)
                    break;
            }
        }
        #endregion IVerifiableOnCommonEvents 

        #region IVerifiableOnCompilation

        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // Checks run only before compilation; afterCompile true skips the base check too.
            if (afterCompile)
                return;

            base.Verify(verifier, afterCompile);

            // A CPU without a rack is reported like one in the wrong slot.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                string str = string.Format(CultureInfo.InvariantCulture,
                                           Strings.CpuDataBase_CpuSlotError,
                                           SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, str);
            }

            DeviceHelper.VerifyIntervalTaskConfiguration();
        }

        #endregion IVerifiableOnCompilation

        #endregion overrides

        private void PrepareLayout(IVerifier verifier)
        {
            verifier.ResetLibraryLayout();

            // Threshold is count > 1: one Profibus device leaves it available, a second one blocks
            // it.
            verifier.BlockLibraryDevices(new string[] { CpuDataBase.ProfibusDeviceId },
                                                            (GetNumberOfProfibusInConfiguration() > 1));

            GetNumberOfRacks();
        }
        #endregion Methods
    }
}
