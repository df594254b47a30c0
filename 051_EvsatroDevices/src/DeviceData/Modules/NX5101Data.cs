/*
 * Holds CPU module data that shapes the editor's device library and reports configuration errors
 * for a CPU that must sit in slot 0. A layout switch always rebuilds the layout through
 * PrepareLayout, and project init does so only when not loaded. Add and remove events without a
 * Device object adjust band 43000 or the Profibus flag. Before compile only, the afterCompile
 * overload runs the base checks, then the slot rule, interval task verification and the multi-rack
 * license rule.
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
    public class NX5101Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch,
                              IVerifiableOnCommonEvents, IPowerSupply, IDeviceDataBase
    {
        public NX5101Data()
        {
        }

        public NX5101Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }


        public override int CPUConnectorModuleType => 63004;

        [XmlIgnore]
        public override int SlotAllowed => 0;

        /// <summary>
        /// This returns the negated base consumption, for example -250 for a base value of 250.
        /// </summary>
        [XmlIgnore]
        public override int CurrentConsumption => -base.CurrentConsumption;


        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // This does nothing for a project that is already loaded.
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
                    // Events that have a Device object are left without any effect.
                    if (e.Device == null)
                    {
                        if (e.ObjectId.Equals(UniqueId))
                        {
                            verifier.BlockLibraryBands(new[] { 43000 }, true);
                            // Leaving the switch here means adding this CPU never triggers the
                            // Profibus update.
                            break;
                        }

                        // Profibus is matched by exact, case-sensitive ordinal comparison.
                        if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            // This is true once at least one Profibus device is configured, so
                            // zero gives false.
                            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                                GetNumberOfProfibusInConfiguration() > 0);
                        }
                    }
                    break;
                case CommonEventType.Removed:
                    // On removal only the Profibus flag is refreshed, and band 43000 is not
                    // reblocked.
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
            // Returning here skips all checks once afterCompile is true.
            if (afterCompile)
                return;

            base.Verify(verifier, afterCompile);


            // Slot 0 on an existing rack passes; anything else is reported with SlotAllowed and
            // RackNum in invariant culture.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                var errMsg = string.Format(CultureInfo.InvariantCulture, Resources.Strings.CpuDataBase_CpuSlotError, SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, errMsg);
            }

            DeviceHelper.VerifyIntervalTaskConfiguration(false);

            // Racks are counted first, and the license is checked only for two or more racks.
            if (GetNumberOfRacks() > 1 &&
                !LicenseFeatures.IsBusExpansionAllowed())
            {
                verifier.NotifyError(UniqueId, Resources.Strings.NXData_NoMultipleRacks);
            }
        }

        private void PrepareLayout(IVerifier verifier)
        {
            // The reset precedes the blocks so that earlier blocks do not linger.
            verifier.ResetLibraryLayout();

            verifier.BlockLibraryBands(new[]
                                       {
                                           43000, 49200
                                       }, true);

            // The count returned here is not used.
            GetNumberOfRacks();

            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                GetNumberOfProfibusInConfiguration() > 0);
        }
    }
}
