/*
 * CPU data for a slot-0 CPU implementing IPowerSupply that keeps the editor's device library in
 * step with the configuration. PrepareLayout rebuilds library blocking on project init when not
 * loaded and on each layout switch, while add and remove events adjust single blocks. Compile-time
 * Verify adds slot, interval-task and licensed rack-count checks to the base check.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Resources;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX3004Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnLayoutSwitch, IVerifiableOnCommonEvents, IPowerSupply
    {
        #region Methods

        #region structors

        public NX3004Data() { }

        public NX3004Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        { }

        #endregion structors

        #region overrides

        public override int CPUConnectorModuleType => 63004;

        /// <summary>
        /// Compile-time Verify reports CpuDataBase_CpuSlotError when RackSlot differs from this
        /// value; XmlIgnore keeps the fixed value out of serialized data.
        /// </summary>
        [XmlIgnoreAttribute]
        public override int SlotAllowed => 0;

        [XmlIgnoreAttribute]
        public override int CurrentConsumption
        {
            // Sign is flipped, so a base consumption of 120 is reported as -120.
            get { return -base.CurrentConsumption; }
        }

        #region IVerifiableOnProjectInit

        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // A loaded project keeps its library layout; only loaded == false triggers a rebuild.
            if (!loaded)
            {
                PrepareLayout(verifier);
            }
        }
        #endregion IVerifiableOnProjectInit

        #region IVerifiableOnLayoutSwitch

        public void Verify(IVerifier verifier, IEditorView visibleEditorView)
        {
            PrepareLayout(verifier);
        }

        #endregion IVerifiableOnLayoutSwitch 

        #region  IVerifiableOnCommonEvents


        /// <summary>
        /// Acts only on events whose e.Device is null; events carrying a device, and Updated
        /// events, change nothing.
        /// </summary>
        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {
            switch (e.EventType)
            {
                case CommonEventType.Added:
                    if (e.Device == null) //Device is added just now and not included in the Configuration yet.
                    {
                        if (e.ObjectId.Equals(UniqueId))
                        {
                            // Adding this CPU blocks band 43000 only; band 49200 is blocked by
                            // PrepareLayout alone.
                            verifier.BlockLibraryBands(new int[] { 43000 },
                                                        true);
                        }
                        else if (e.DeviceIdentification != null &&
                                    e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            // Block flag is count > 0: with 0 Profibus devices it passes false,
                            // with 1 it passes true.
                            verifier.BlockLibraryDevices(new string[] { CpuDataBase.ProfibusDeviceId },
                                                            (GetNumberOfProfibusInConfiguration() > 0));
                        }
                    }
                    break;

                case CommonEventType.Removed:
                    if (e.Device == null)
                    {
                        if (e.DeviceIdentification != null &&
                            e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal))
                        {
                            // Recomputed on removal, so the Profibus device becomes available
                            // again once the count reaches 0.
                            verifier.BlockLibraryDevices(new string[] { CpuDataBase.ProfibusDeviceId },
                                                            (GetNumberOfProfibusInConfiguration() > 0));
                        }
                    }
                    break;
                case CommonEventType.Updated:
                    //there is no action at CommonEventType.Updated event until now for CpuDataBase
                    break;
            }
        }
        #endregion IVerifiableOnCommonEvents 

        #region IVerifiableOnCompilation

        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // Runs only before compilation; after it, even the base check is skipped.
            if (afterCompile)
                return;

            base.Verify(verifier, afterCompile);

            // A missing rack counts as misplaced too; the message shows SlotAllowed (0) and
            // RackNum.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                string str = string.Format(CultureInfo.InvariantCulture,
                                           Strings.CpuDataBase_CpuSlotError,
                                           SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, str);
            }

            DeviceHelper.VerifyIntervalTaskConfiguration();

            // Two or more racks without the bus-expansion license feature give
            // NXData_NoMultipleRacks.
            if (GetNumberOfRacks() > 1 && !AP.Deps.LicenseFeatures.IsBusExpansionAllowed())
            {
                verifier.NotifyError(UniqueId, Strings.NXData_NoMultipleRacks);
            }
        }

        #endregion IVerifiableOnCompilation

        #endregion overrides

        private void PrepareLayout(IVerifier verifier)
        {
            // Reset first so blocks left by earlier layouts or events do not linger before the
            // blocks below are reapplied.
            verifier.ResetLibraryLayout();

            verifier.BlockLibraryBands(new int[] { 43000, 49200 },
                                        true);

            GetNumberOfRacks();

            verifier.BlockLibraryDevices(new string[] { CpuDataBase.ProfibusDeviceId },
                                                            (GetNumberOfProfibusInConfiguration() > 0));
        }
        #endregion Methods
    }
}
