/*
 * Redundancy-capable CPU data that keeps the editor library in step with the configuration and
 * exposes redundancy options per Ethernet connector. IsRedundant follows IsRedundantEnabled and
 * steers PrepareLayout: a redundant CPU with at most one category-43000 device configured keeps
 * its own device type offered and blocks Profibus only beyond three, otherwise band 43000 is
 * blocked and Profibus from the second one. PrepareLayout runs on project init when not loaded, on
 * layout switches and on add or remove of this CPU or a Profibus device. Compile-time Verify adds
 * slot, SOE-service and redundancy-aware interval-task checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Redundancy;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Verification;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Resources;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Redundancy;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX3030Data : CpuDataBase, IVerifiableOnProjectInit, IVerifiableOnCommonEvents, IVerifiableOnLayoutSwitch, IHasRedundancyOptions
    {
        /// <summary>
        /// Device id of the NX3030 shape controller, read once from a throwaway instance when the
        /// class is first used; in redundant mode PrepareLayout blocks every category-43000 library
        /// device except this id.
        /// </summary>
        private static readonly string ThisCpu = new NX3030().DeviceId;

        #region Methods

        #region structors

        public NX3030Data() { }

        public NX3030Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        { }

        #endregion structors

        #region overrides

        /// <summary>
        /// Not stored: XmlIgnore leaves it out of XML serialization and it is read from
        /// IsRedundantEnabled on each access.
        /// </summary>
        [XmlIgnore]
        public override bool IsRedundant
        {
            get
            {
                return IsRedundantEnabled;
            }
        }
        public override int CPUConnectorModuleType => 63030;

        #region IHasRedundancy

        /// <summary>
        /// Lazy iterator: the Ethernet connectors and their HAS_REDUNDANCY parameter are read anew
        /// on each enumeration, yielding one option per connector with this device's name and
        /// MetaObject GUID.
        /// </summary>
        public IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice
        {
            get
            {
                foreach (IExplicitConnector ethernetConnector in this.GetEthernetConnectors())
                {
                    var hasRedundancyParameter = ParameterHelper.GetConnectorParameter((long)EthernetParameters_ChanInfo.HAS_REDUNDANCY, ethernetConnector);

                    yield return new RedundancyOptionsDevice(hasRedundancyParameter.Value,
                                                             DeviceName,
                                                             MetaObject.ObjectGuid,
                                                             ethernetConnector);
                }
            }
        }

        #endregion IHasRedundancy

        #region IVerifiableOnProjectInit

        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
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
        /// Added and Removed share one rule, so removing this CPU rebuilds the layout just as
        /// adding it does; e.Device is not tested.
        /// </summary>
        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {
            switch (e.EventType)
            {
                case CommonEventType.Added:
                    if (e.ObjectId.Equals(UniqueId) ||
                        (e.DeviceIdentification != null &&
                         e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal))) //Device is added just now and not included in the Configuration yet.
                    {
                        PrepareLayout(verifier);
                    }
                    break;

                case CommonEventType.Removed:
                    if (e.ObjectId.Equals(UniqueId) ||
                        (e.DeviceIdentification != null &&
                         e.DeviceIdentification.Id.Equals(CpuDataBase.ProfibusDeviceId, StringComparison.Ordinal)))
                    {
                        PrepareLayout(verifier);
                    }
                    break;
                case CommonEventType.Updated:
                    //there is no action at CommonEventType.Updated event until now for CpuDataBase (NX3030Data has no physical change on Updating)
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

            if (Rack == null || RackSlot != SlotAllowed)
            {
                string str = string.Format(CultureInfo.InvariantCulture,
                                          Strings.CpuDataBase_CpuSlotError,
                                          SlotAllowed, RackNum);
                verifier.NotifyError(UniqueId, str);
            }

            // The SOE check runs after the slot check and reports under the device object's GUID
            // rather than UniqueId.
            VerifySoeService(verifier);

            // The interval-task check is told whether this CPU runs redundant.
            DeviceHelper.VerifyIntervalTaskConfiguration(IsRedundant);
        }

        #endregion IVerifiableOnCompilation

        #region private methods
        /// <summary>
        /// Reports an error when the SOE service on Ethernet channel 1 is enabled, and enabled in the
        /// CPU's SOE settings, while the CPU's ETHERNET_INTERFACE is above 1. Values 0 and 1 are accepted.
        /// </summary>
        private void VerifySoeService(IVerifier verifier)
        {
            // Is Service SOE enabled 
            IExplicitConnector ethernetChannel1 = EthernetHelper.GetEthernetConnector(DeviceObject, EthernetChannelId.Channel1);

            // The SOE status is stored as text and later parsed with Boolean.Parse.
            var isServiceSOEEnable = ParameterHelper.GetConnectorParameter((long)EthernetChannelData_ChanInfo.ETH_IP_SRV_SOE_STATUS, ethernetChannel1);

            var nxData = new NX3030Data();
            var cpuParameters = ParameterHelper.GetParameter(2147484930, DeviceObject, nxData.CPUConnectorModuleType); // cpu Configuration of Parameters

            // If either parameter is missing the check is skipped without error.
            if (isServiceSOEEnable != null && cpuParameters != null)
            {
                // Parsing throws rather than reporting: Boolean.Parse needs true/false text, and
                // int.Parse with the invariant culture needs plain integers.
                Boolean isServiceSOEEnableValue = Boolean.Parse(isServiceSOEEnable.Value);
                int soeServiceEnableDisableValue = int.Parse(cpuParameters.SubElements["SOE_SERVICE_ENABLE_DISABLE"].Value, CultureInfo.InvariantCulture);
                int ethernetInterface = int.Parse(cpuParameters.SubElements["ETHERNET_INTERFACE"].Value, CultureInfo.InvariantCulture);

                // E.g. status true, enable 1, interface 2 gives the error; interface 1 or enable 0
                // does not.
                if ((isServiceSOEEnableValue == true) && (soeServiceEnableDisableValue != 0) && (ethernetInterface > 1 ))
                    verifier.NotifyError(DeviceObject.MetaObject.ObjectGuid, Strings.NX3030Data_SoeServiceInvalidEthernetInterface);
            }
        }

        private void PrepareLayout(IVerifier verifier)
        {
            // Profibus is blocked when the count exceeds nValue - 1: with 2 it blocks from a
            // second device, with 4 from a fourth.
            int nValue = 2;
            verifier.ResetLibraryLayout();

            //Redundant CPUs always exist in slots of Rack 0. 
            if (IsRedundant && Configuration.GetDevicesByCategory(43000).Length <= 1) //If there is no redundant Cpu in the Configuration
            {
                // Redundant case: instead of the whole band, each library device of category 43000
                // except this CPU's own id is blocked, so this CPU type remains offered.
                nValue = 4;
                List<string> deviceIds = new List<string>();
                List<DeviceBase> devicesInLib = new List<DeviceBase>(DeviceBuilder.GetDevicesByCategory(43000));
                foreach (var item in devicesInLib)
                {
                    if (!item.DeviceId.Equals(ThisCpu, StringComparison.Ordinal))
                    {
                        deviceIds.Add(item.DeviceId);
                    }
                }
                verifier.BlockLibraryDevices(deviceIds.ToArray(), true);
            }
            else
                verifier.BlockLibraryBands(new int[] { 43000 },
                                            true);

            // nValue is 4 only on the redundant branch; every other path, including the one that
            // blocks the whole band, keeps 2.
            verifier.BlockLibraryDevices(new string[] { CpuDataBase.ProfibusDeviceId },
                                         (GetNumberOfProfibusInConfiguration() > (nValue - 1)));
            GetNumberOfRacks();
        }
        #endregion private methods

        #endregion overrides

        #endregion Methods
    }
}
