/*
 * Holds the data of a CPU module that can run redundant, exposing its redundancy state and one
 * redundancy option per Ethernet connector. IsRedundant, read from a master tool connector
 * parameter, feeds PrepareLayout, which then widens which CPUs and how many Profibus devices stay
 * offered in the library, and also the interval-task check in Verify. Project opening, layout
 * switching and add/remove events rebuild the library layout through PrepareLayout. The general
 * Verify pass adds slot, SOE service and task-configuration errors after the base checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Redundancy;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Devices.Verification;
using Evsatro.Resources;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX3030Data : CpuDataBase,
                              IVerifiableOnProjectInit, 
                              IVerifiableOnCommonEvents, 
                              IVerifiableOnLayoutSwitch, 
                              IHasRedundancyOptions
    {
        /// <summary>
        /// Set once at type initialization by building an NX3030 shape controller and keeping its
        /// DeviceId; PrepareLayout compares library CPU ids against it.
        /// </summary>
        private static readonly string ThisCpu = new NX3030().DeviceId;

        public NX3030Data()
        {
        }

        public NX3030Data(Guid uniqueId, Configuration configuration) 
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// XmlIgnore keeps this out of serialized data; the value is read from the device
        /// parameters on every get.
        /// </summary>
        [XmlIgnore]
        public bool IsRedundant
        {
            get
            {
                // Without a meta object there is no device to query, so the CPU counts as not
                // redundant.
                IMetaObject metaObject = MetaObject;
                if (metaObject == null)
                {
                    return false;
                }

                IConnector masterToolConnector = ParameterHelper.GetMasterToolConnector(metaObject.Object as IDeviceObject);

                // Parameter 0x85000005 of the master tool connector holds the setting as text; a
                // missing parameter means not redundant.
                IParameter redundancyParameter = ParameterHelper.GetConnectorParameter(0x85000005, masterToolConnector);
                if (redundancyParameter == null)
                {
                    return false;
                }

                bool isRedundant;
                // bool.TryParse accepts True or False in any letter case with surrounding
                // whitespace; other text such as "1" fails and yields false instead of throwing.
                if (!bool.TryParse(redundancyParameter.Value, out isRedundant))
                {
                    return false;
                }

                return isRedundant;
            }
        }

        public override int CPUConnectorModuleType => 63030;

        /// <summary>
        /// An iterator: the Ethernet connectors are fetched only when enumeration starts, and again
        /// on every new enumeration, so entries follow the current device state.
        /// </summary>
        public IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice
        {
            get
            {
                IExplicitConnector[] ethernetConnectors = CpuDeviceMethods.GetEthernetConnectors(this);

                foreach (IExplicitConnector ethernetConnector in ethernetConnectors)
                {
                    // Each connector yields one entry built from its parameter 1 value, this
                    // device's name, its meta object GUID and the connector, so two connectors
                    // give two entries.
                    var redundancyParameter = ParameterHelper.GetConnectorParameter(0x00000001, ethernetConnector);

                    yield return new RedundancyOptionsDevice(
                        redundancyParameter.Value,
                        this.DeviceName,
                        this.MetaObject.ObjectGuid,
                        ethernetConnector);
                }
            }
        }

        /// <summary>
        /// This method does layout Verification during Opening of a project
        /// </summary>
        public void Verify(IVerifier verifier, int projectHandle, bool loaded)
        {
            // A true loaded flag leaves the layout as it is; only the false case rebuilds it.
            if (loaded)
            {
                return;
            }

            // Only for Migrated configurations
            PrepareLayout(verifier);
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        public void Verify(IVerifier verifier, CommonObjectEventArgs e)
        {
            // && binds tighter than ||, so each case fires when the object is this CPU, or when
            // its identification id equals ProfibusDeviceId ordinally; unlike a plain Profibus
            // check, Removed reacts to this CPU as well.
            switch (e.EventType)
            {
                case CommonEventType.Added:

                    // adding a NETX CPU
                    if (e.ObjectId.Equals(UniqueId) ||
                        // adding a NX2889 Profibus interface 
                        e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(
                            CpuDataBase.ProfibusDeviceId,
                            StringComparison.Ordinal))
                    {
                        PrepareLayout(verifier);
                    }

                    break;

                case CommonEventType.Removed:

                    // removing a NX2889 Profibus interface : hide Profibus interface
                    if (e.ObjectId.Equals(UniqueId) ||
                        e.DeviceIdentification != null && e.DeviceIdentification.Id.Equals(
                            CpuDataBase.ProfibusDeviceId,
                            StringComparison.Ordinal))
                    {
                        PrepareLayout(verifier);
                    }

                    break;
            }
        }

        /// <summary>
        /// This method does layout Verification during Switching layouts
        /// </summary>
        public void Verify(IVerifier verifier, IEditorView visibleEditorView)
        {
            PrepareLayout(verifier);
        }

        /// <summary>
        /// After compile nothing is checked; otherwise base checks run first, then slot, SOE
        /// service and task checks report to the same verifier.
        /// </summary>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            if (afterCompile)
            {
                return;
            }

            base.Verify(verifier, afterCompile);

            // Reports an error when there is no rack or RackSlot differs from SlotAllowed; message
            // numbers use the invariant culture.
            if (Rack == null || RackSlot != SlotAllowed)
            {
                string message =
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.CpuDataBase_CpuSlotError,
                        SlotAllowed,
                        RackNum);

                verifier.NotifyError(UniqueId, message);
            }

            VerifySoeService(verifier);

            DeviceHelper.VerifyPriorityTaskConfiguration();

            // IsRedundant is read again here, so the interval-task check uses the redundancy
            // setting current at verification time.
            DeviceHelper.VerifyIntervalTaskConfiguration(verifier, this.IsRedundant);
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        private void VerifySoeService(IVerifier verifier)
        {
            // Only Ethernet channel 1 is examined; its parameter 6 holds the SOE service flag as
            // boolean text.
            IExplicitConnector ethernetConnector = EthernetHelper.GetEthernetConnector(this.DeviceObject, EthernetChannelId.Channel1);

            IParameter8 soeServiceParameter = ParameterHelper.GetConnectorParameter(0x00000006, ethernetConnector);
            // The new instance only supplies CPUConnectorModuleType, the constant 63030, the same
            // value this instance returns.
            NX3030Data cpuModuleInfo = new NX3030Data();
            IParameter8 ethernetCommunicationParameter = ParameterHelper.GetParameter(0x80000502, DeviceObject, cpuModuleInfo.CPUConnectorModuleType);

            // The check is skipped when either parameter is missing; once both exist,
            // Boolean.Parse and Int32.Parse throw FormatException on text that is not a boolean or
            // an integer.
            if (soeServiceParameter != null && ethernetCommunicationParameter != null)
            {
                bool soeServiceIsEnabled = Boolean.Parse(soeServiceParameter.Value);

                int soeEnableDisable = Int32.Parse(
                   ethernetCommunicationParameter.SubElements["SOE_SERVICE_ENABLE_DISABLE"].Value, 
                   CultureInfo.InvariantCulture);

                int soeEthernetInterface = Int32.Parse(
                   ethernetCommunicationParameter.SubElements["ETHERNET_INTERFACE"].Value, 
                   CultureInfo.InvariantCulture);

                // An error needs all three conditions, e.g. service true,
                // SOE_SERVICE_ENABLE_DISABLE 1 and ETHERNET_INTERFACE 2 report it; interface 1 or
                // flag 0 does not.
                if (soeServiceIsEnabled && soeEnableDisable != 0 && soeEthernetInterface > 1)
                {
                    verifier.NotifyError(DeviceObject.MetaObject.ObjectGuid, Strings.NX3030Data_SoeServiceInvalidEthernetInterface);
                }
            }
        }

        /// <summary>
        /// Rebuilds the library layout from scratch for the current redundancy state and
        /// configuration.
        /// </summary>
        private void PrepareLayout(IVerifier verifier)
        {
            // Non-redundant CPUs allow two Profibus interfaces; redundant ones allow up to four.
            int redundantCpuMaxCount = 2;

            // reset all nodes so nothing will be seen unless demanded
            verifier.ResetLibraryLayout();

            // CPU Bands
            if (this.IsRedundant && Configuration.GetDevicesByCategory(43000).Length <= 1)
            {
                // Raising the limit to 4 moves the Profibus threshold: 3 > 3 is false, 4 > 3 is
                // true; with 2, already 2 > 1 is true.
                redundantCpuMaxCount = 4;

                List<string> blockDevices = new List<string>();
                // The library devices of category 43000 are copied into a new list before the
                // loop; every one except this CPU's own DeviceId goes into the block list, so only
                // this CPU stays offered.
                foreach (DeviceBase device in new List<DeviceBase>(DeviceBuilder.GetDevicesByCategory(43000)))
                {
                    if (!device.DeviceId.Equals(ThisCpu, StringComparison.Ordinal))
                    {
                        blockDevices.Add(device.DeviceId);
                }
            }

                verifier.BlockLibraryDevices(blockDevices.ToArray(), true);
            }
            else
            {
                verifier.BlockLibraryBands(new[] { 43000 }, true);
            }

            // Blocks Profibus once the count reaches redundantCpuMaxCount: 2 normally, 4 with
            // redundancy.
            verifier.BlockLibraryDevices(
                new[] { CpuDataBase.ProfibusDeviceId },
                GetNumberOfProfibusInConfiguration() > redundantCpuMaxCount - 1);
            
            GetNumberOfRacks();
        }
    }
}
