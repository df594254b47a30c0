/*
 * Holds CPU module data that shapes the device library and reports configuration errors for a CPU
 * fixed to slot 0. PrepareLayout resets the library, blocks bands 43000 and 49200, and sets the
 * Profibus flag. The layout-switch overload of Verify always runs it, and the project overload
 * runs it only when not yet loaded. Add and remove events without a Device object patch band 43000
 * or the Profibus flag. The afterCompile overload checks slot, interval tasks and rack licensing,
 * before compile only.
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
    public class NX5100Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch,
                              IVerifiableOnCommonEvents, IPowerSupply, IDeviceDataBase
    {
        public NX5100Data()
        {
        }

        public NX5100Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }


        public override int CPUConnectorModuleType => 63004;

        [XmlIgnore]
        public override int SlotAllowed => 0;

        /// <summary>
        /// This flips the base value's sign, so a base of 300 is reported as -300.
        /// </summary>
        [XmlIgnore]
        public override int CurrentConsumption => -base.CurrentConsumption;


        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // Layout preparation is skipped entirely when loaded is true.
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
                    // An event carrying a Device object changes nothing in either case.
                    if (e.Device == null)
                    {
                        if (e.ObjectId.Equals(UniqueId))
                        {
                            verifier.BlockLibraryBands(new[] { 43000 }, true);
                            // This break exits the switch, so adding this CPU skips the Profibus
                            // test.
                            break;
                        }

                        // The Profibus device is recognized by an exact, ordinal match of the
                        // identification Id.
                        if (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            // This passes false with no Profibus device in the configuration and
                            // true with one or more.
                            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                                GetNumberOfProfibusInConfiguration() > 0);
                        }
                    }
                    break;
                case CommonEventType.Removed:
                    // A removal never changes band 43000; only the Profibus flag is recomputed.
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
            // Nothing is verified after compile, not even the base checks.
            if (afterCompile)
                return;

            base.Verify(verifier, afterCompile);


            // The error fires for a missing rack or for any slot but 0, and it is formatted in
            // invariant culture with SlotAllowed and RackNum.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                var errMsg = string.Format(CultureInfo.InvariantCulture, Resources.Strings.CpuDataBase_CpuSlotError, SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, errMsg);
            }

            DeviceHelper.VerifyIntervalTaskConfiguration(false);

            // With more than one rack and no bus expansion license, one error is reported; the
            // license is not queried for a single rack.
            if (GetNumberOfRacks() > 1 &&
                !LicenseFeatures.IsBusExpansionAllowed())
            {
                verifier.NotifyError(UniqueId, Resources.Strings.NXData_NoMultipleRacks);
            }
        }

        private void PrepareLayout(IVerifier verifier)
        {
            // Resetting first clears blocks that an earlier layout or event applied.
            verifier.ResetLibraryLayout();

            verifier.BlockLibraryBands(new[]
                                       {
                                           43000, 49200
                                       }, true);

            // The count is computed and discarded here.
            GetNumberOfRacks();

            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                GetNumberOfProfibusInConfiguration() > 0);
        }
    }
}
