/*
 * Holds CPU module data that shapes the editor's device library and reports configuration errors
 * for a CPU fixed to slot 0. The layout-switch overload of Verify always rebuilds the library
 * layout through PrepareLayout, and the project overload rebuilds it only when the project is not
 * yet loaded. The event overload patches only the part an add or remove touches. The afterCompile
 * overload checks slot, interval tasks and rack count, but only before compile.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Views;
using static Evsatro.Devices.AP;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Utilities;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX3003Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch,
                              IVerifiableOnCommonEvents, IPowerSupply, IDeviceDataBase
    {
        public NX3003Data()
        {
        }

        public NX3003Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }


        public override int CPUConnectorModuleType => 63004;

        [XmlIgnore]
        public override int SlotAllowed => 0;

        /// <summary>
        /// Negates the value computed by the base class, so a base consumption of 500 is reported
        /// here as -500.
        /// </summary>
        [XmlIgnore]
        public override int CurrentConsumption => -base.CurrentConsumption;


        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // When loaded is true this call does nothing; only the not-loaded case prepares the
            // layout.
            if (!loaded) PrepareLayout(verifier);
        }

        public void Verify(IVerifier verifier, IEditorView visibleEditorView)
        {
            PrepareLayout(verifier);
        }

        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {

            switch (e.EventType)
            {
                case CommonEventType.Added:
                    // Only events without a Device object are handled; any other event reaches the
                    // final break unchanged.
                    if (e.Device == null)
                    {
                        if (e.ObjectId.Equals(UniqueId))
                        {
                            // This break leaves the whole switch, so adding this CPU itself never
                            // reaches the Profibus check below.
                            verifier.BlockLibraryBands(new[] { 43000 }, true);
                            break;
                        }

                        // The comparison is ordinal, so the identification Id must match
                        // ProfibusDeviceId exactly, including case.
                        if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            // The flag is true once the configuration already holds at least one
                            // Profibus device: a count of 0 gives false, and 1 or more gives true.
                            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                                GetNumberOfProfibusInConfiguration() > 0);
                        }
                    }
                    break;
                case CommonEventType.Removed:
                    // A removal re-evaluates only the Profibus flag, and band 43000 stays as it
                    // was last set.
                    if (e.Device == null)
                    {
                        if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                                GetNumberOfProfibusInConfiguration() > 0);
                        }
                    }
                    break;
            }
        }

        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // After compile nothing is checked; every check below runs only before compile.
            if (afterCompile)
                return;

            base.Verify(verifier, afterCompile);


            // With SlotAllowed at 0, a CPU in slot 2 or with no rack gets an error formatted, in
            // invariant culture, with 0 and RackNum.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                var errMsg = string.Format(CultureInfo.InvariantCulture, Resources.Strings.CpuDataBase_CpuSlotError, SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, errMsg);
            }

            DeviceHelper.VerifyIntervalTaskConfiguration(false);

            // GetNumberOfRacks runs first, and the license is queried only when the count exceeds
            // 1.
            if (GetNumberOfRacks() > 1 &&
                !LicenseFeatures.IsBusExpansionAllowed())
            {
                verifier.NotifyError(UniqueId, Resources.Strings.NXData_NoMultipleRacks);
            }
        }

        private void PrepareLayout(IVerifier verifier)
        {
            // Resetting first keeps blocks left from an earlier layout or event from surviving
            // alongside the new ones.
            verifier.ResetLibraryLayout();

            verifier.BlockLibraryBands(new[]
                                       {
                                           43000,
                                           49200
                                       }, true);

            // The returned count is not used in this method.
            GetNumberOfRacks();

            // Same Profibus rule as in the event handler: true as soon as one Profibus device is
            // configured.
            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                GetNumberOfProfibusInConfiguration() > 0);
        }
    }
}
