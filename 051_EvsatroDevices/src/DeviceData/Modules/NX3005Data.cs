/*
 * Holds CPU module data that shapes the editor's device library and reports configuration errors
 * for a CPU that must sit in slot 0. PrepareLayout is the common path: it resets the library,
 * blocks bands 43000 and 49200, and sets the Profibus flag. The layout-switch overload of Verify
 * always calls it, and the project overload calls it only when not yet loaded. Add and remove
 * events adjust just band 43000 or the Profibus flag. The afterCompile overload checks slot,
 * interval tasks and rack licensing before compile.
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
    public class NX3005Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch,
                              IVerifiableOnCommonEvents, IPowerSupply, IDeviceDataBase
    {
        public NX3005Data()
        {
        }

        public NX3005Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }

        public override int CPUConnectorModuleType => 63004;

        [XmlIgnore]
        public override int SlotAllowed => 0;

        /// <summary>
        /// Reports the negated base value, for example -120 where the base class computes 120.
        /// </summary>
        [XmlIgnore]
        public override int CurrentConsumption => -base.CurrentConsumption;


        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // This runs only for a project that is not yet loaded; with loaded true it is a no-op.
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
                    // Events that carry a Device object are ignored in both cases.
                    if (e.Device == null)
                    {
                        if (e.ObjectId.Equals(UniqueId))
                        {
                            verifier.BlockLibraryBands(new[] { 43000 }, true);
                            // This break exits the switch, skipping the Profibus test for the add
                            // of this CPU itself.
                            break;
                        }

                        // The Profibus device is matched by ordinal, case-sensitive comparison of
                        // its identification Id.
                        if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            // This passes true when one or more Profibus devices are already
                            // configured, and false at zero.
                            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                                GetNumberOfProfibusInConfiguration() > 0);
                        }
                    }
                    break;
                case CommonEventType.Removed:
                    // On removal, band 43000 is left untouched; only the Profibus flag is
                    // recomputed.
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
            // When afterCompile is true the method returns before the base verification and every
            // check below.
            if (afterCompile)
                return;

            base.Verify(verifier, afterCompile);

            // A missing rack or any slot other than 0 raises the slot error, formatted in
            // invariant culture with SlotAllowed and RackNum.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                var errMsg = string.Format(CultureInfo.InvariantCulture, Resources.Strings.CpuDataBase_CpuSlotError, SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, errMsg);
            }

            DeviceHelper.VerifyIntervalTaskConfiguration(false);

            // With two or more racks, an error follows unless bus expansion is licensed; the
            // license check is skipped for one rack.
            if (GetNumberOfRacks() > 1 &&
                !LicenseFeatures.IsBusExpansionAllowed())
            {
                verifier.NotifyError(UniqueId, Resources.Strings.NXData_NoMultipleRacks);
            }
        }

        private void PrepareLayout(IVerifier verifier)
        {
            // The reset must come first, or blocks from a previous layout would stay in place.
            verifier.ResetLibraryLayout();

            verifier.BlockLibraryBands(new[]
                                       {
                                           43000, 49200
                                       }, true);

            // The count returned here is discarded.
            GetNumberOfRacks();

            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                GetNumberOfProfibusInConfiguration() > 0);
        }
    }
}
