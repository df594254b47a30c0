/*
 * Holds CPU module data for a CPU that may run in redundant mode. Its library layout depends on
 * IsRedundant and on how many category-43000 devices the configuration already holds, which also
 * decides whether the Profibus limit is 2 or 4. Project init, layout switch, and add or remove
 * events for this CPU or a Profibus device all rebuild the full layout through PrepareLayout. The
 * afterCompile overload checks the rack slot and the high-performance task setup before compile.
 * The class also exposes one redundancy option per Ethernet connector.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using static Evsatro.Devices.AP;

using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Redundancy;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Verification;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Utilities;


namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX3035Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnCommonEvents, IVerifiableOnLayoutSwitch, IHasRedundancyOptions
    {
        /// <summary>
        /// This is evaluated once for the type from a fresh NX3035 instance, and it keeps this
        /// CPU's own ID out of the list built in PrepareLayout.
        /// </summary>
        private static readonly string ThisCpu = new NX3035().DeviceId;

        public NX3035Data()
        {
        }

        public NX3035Data(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }

        public override int CPUConnectorModuleType => 63004;

        public IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice
        {
            get
            {
                // As an iterator, this reads the connectors each time the sequence is enumerated
                // and yields one entry per Ethernet connector, or none if there are none.
                foreach (var nxConnectors in this.GetEthernetConnectors())
                {
                    // Parameter 1 of each connector gives the value passed as the first
                    // RedundancyOptionsDevice argument.
                    var param = ParameterHelper.GetConnectorParameter(1L, nxConnectors);
                    yield return new RedundancyOptionsDevice(((IDataElement)param).Value, DeviceName, MetaObject.ObjectGuid, nxConnectors);
                }
            }
        }

        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // The layout is prepared only for a project that is not yet loaded.
            if (!loaded) PrepareLayout(verifier);
        }

        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {

            switch (e.EventType)
            {
                case CommonEventType.Added:
                    // Adding this CPU or any Profibus device rebuilds the whole layout, because
                    // both the blocked bands and the Profibus limit depend on these devices.
                    if (e.ObjectId.Equals(UniqueId) ||
                        (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal)))
                        PrepareLayout(verifier);
                    break;
                case CommonEventType.Removed:
                    // Removal uses the same test, so the layout is recomputed from the new counts.
                    if (e.ObjectId.Equals(UniqueId) ||
                        (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal)))
                        PrepareLayout(verifier);
                    break;
            }
        }

        public void Verify(IVerifier verifier, IEditorView visibleEditorView)
        {
            PrepareLayout(verifier);
        }

        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // After compile the method returns at once and skips every check.
            if (afterCompile)
                return;

            base.Verify(verifier, afterCompile);


            // SlotAllowed is not overridden here, so its value comes from CpuDataBase.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                var errMsg = string.Format(CultureInfo.InvariantCulture, Resources.Strings.CpuDataBase_CpuSlotError, SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, errMsg);
            }

            // The redundancy state is passed along so the task check can depend on it.
            DeviceHelper.VerifyHighPerformancePlcTaskConfig(this.GetStub(), IsRedundant);
        }

        private void PrepareLayout(IVerifier verifier)
        {
            // This is the Profibus limit for the non-redundant case; the redundant branch raises
            // it to 4.
            var maxAmountOfProfibus = 2;

            verifier.ResetLibraryLayout();

            // Example: a redundant CPU with one category-43000 device in the configuration takes
            // this branch, while with two it falls to the else branch, which blocks band 43000.
            if (IsRedundant && Configuration.GetDevicesByCategory(43000).Length <= 1)
            {
                maxAmountOfProfibus = 4;

                var allowedDevices = new List<string>();
                // This collects the ID of every category-43000 device known to DeviceBuilder
                // except this CPU's own, compared ordinally.
                allowedDevices.AddRange(from DeviceBase thisRedundantCpu in new List<DeviceBase>(DeviceBuilder.GetDevicesByCategory(43000))
                                        where !thisRedundantCpu.DeviceId.Equals(ThisCpu, StringComparison.Ordinal)
                                        select thisRedundantCpu.DeviceId);
                verifier.BlockLibraryDevices(allowedDevices.ToArray(), true);
            }
            else
            {
                verifier.BlockLibraryBands(
                    new[] { 43000 }, true);
            }

            // The flag turns true once the count reaches the limit: with a limit of 2, a count of
            // 1 gives false and 2 gives true; with a limit of 4 it turns true at 4.
            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                GetNumberOfProfibusInConfiguration() > (maxAmountOfProfibus - 1));

            //Get Racks for displaying warning icons:
            GetNumberOfRacks();
        }
    }
}
