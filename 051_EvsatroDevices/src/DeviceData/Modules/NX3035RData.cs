/*
 * Holds CPU module data for a CPU whose IsRedundant is always true and which also carries
 * redundancy link parameters. PrepareLayout therefore branches only on how many category-43000
 * devices the configuration holds, which in turn sets the Profibus limit to 4 or 2. Project init,
 * layout switch, and add or remove events for this CPU or a Profibus device rebuild the layout.
 * The afterCompile overload checks the slot, runs a RedundancyLinkVerifier over the link
 * parameters, then checks the high-performance task setup. One redundancy option is exposed, built
 * from the link network parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
    public class NX3035RData : CpuDataBase, IRedundancyLinkData, IDeviceDataBase, IVerifiableOnProjectInit, IVerifiableOnCommonEvents, IVerifiableOnLayoutSwitch, IHasRedundancyOptions
    {
        /// <summary>
        /// This is computed once for the type and excludes this CPU's own ID from the device list
        /// in PrepareLayout.
        /// </summary>
        private static readonly string ThisCpu = new NX3035R().DeviceId;

        /// <summary>
        /// This is the module type used to look up the redundancy link network parameter on
        /// DeviceObject.
        /// </summary>
        public const int ModuleType = 49168;

        public NX3035RData()
        {
            // The parameterless constructor also builds the link parameters, since the property is
            // XmlIgnore and is not restored by XML deserialization.
            RedundancyLinkParameters = new RedundancyLinkParameters(this);
        }

        public NX3035RData(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
            // Both constructors create the parameters bound to this instance, so the property is
            // set right after construction.
            RedundancyLinkParameters = new RedundancyLinkParameters(this);
        }


        [XmlIgnore]
        public override bool IsRedundant => true;

        public override int CPUConnectorModuleType => 63004;


        /// <summary>
        /// Only this class can replace the instance, and XML serialization skips it.
        /// </summary>
        [XmlIgnore] public RedundancyLinkParameters RedundancyLinkParameters { get; private set; }

        public IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice
        {
            get
            {
                // This always yields exactly one entry, with no connector passed.
                yield return new RedundancyOptionsDevice( RedundancyLinkNetwork, DeviceName , MetaObject.ObjectGuid,null);
            }
        }
        private string RedundancyLinkNetwork
        {
            get
            {
                // This reads parameter 0 of DeviceObject for module type 49168 on every access,
                // with no caching.
                return ((IDataElement)ParameterHelper.GetParameter(0L, DeviceObject, ModuleType)).Value;
            }
        }

        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // With loaded true this does nothing.
            if (!loaded) PrepareLayout(verifier);
        }

        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {

            switch (e.EventType)
            {
                case CommonEventType.Added:
                    // Both event types rebuild the layout for this CPU or a Profibus device,
                    // because the limit and the blocks depend on the device counts.
                    if (e.ObjectId.Equals(UniqueId) ||
                        (e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(ProfibusDeviceId, StringComparison.Ordinal)))
                            PrepareLayout(verifier);
                    break;
                case CommonEventType.Removed:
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
            // After compile no check runs, not even the base one.
            if (afterCompile)
                return;

            base.Verify(verifier, afterCompile);


            // A missing rack, or a slot other than SlotAllowed from CpuDataBase, raises the slot
            // error with RackNum.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                var errMsg = string.Format(CultureInfo.InvariantCulture, Resources.Strings.CpuDataBase_CpuSlotError, SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, errMsg);
            }

            // VERIFICATION BELOW

            var verifier2 = new RedundancyLinkVerifier(RedundancyLinkParameters);
            // Link problems are reported through the same verifier as the slot error.
            verifier2.Verify(verifier);

            // IsRedundant is always true here, so the task check always gets true.
            DeviceHelper.VerifyHighPerformancePlcTaskConfig(this.GetStub(), IsRedundant);
        }

        private void PrepareLayout(IVerifier verifier)
        {
            // This limit applies when the configuration already holds two or more category-43000
            // devices.
            var maxAmountOfProfibus = 2;

            verifier.ResetLibraryLayout();

            
            // Example: with zero or one category-43000 device configured, the limit becomes 4 and
            // the other CPUs' IDs are passed; with two, band 43000 is blocked and the limit stays
            // 2.
            if (IsRedundant && Configuration.GetDevicesByCategory(43000).Length <= 1)
            {
                maxAmountOfProfibus = 4;

                var allowedDevices = new List<string>();

                foreach (var thisRedundantCpu in new List<DeviceBase>(DeviceBuilder.GetDevicesByCategory(43000)))
                {
                    // This CPU's own ID is skipped by ordinal comparison, and every other
                    // category-43000 ID is kept.
                    if (thisRedundantCpu.DeviceId.Equals(ThisCpu, StringComparison.Ordinal))
                        continue;
                    allowedDevices.Add(thisRedundantCpu.DeviceId);
                }
                verifier.BlockLibraryDevices(allowedDevices.ToArray(), true);
            }
            else
            {
                verifier.BlockLibraryBands(
                    new[] { 43000 }, true);
            }

            // The flag is true when the count exceeds the limit minus one, for example 4 of 4, or
            // 2 of 2.
            verifier.BlockLibraryDevices(new[] { ProfibusDeviceId },
                GetNumberOfProfibusInConfiguration() > (maxAmountOfProfibus - 1));

            //Get Racks for displaying warning icons:
            GetNumberOfRacks();
        }
    }
}
