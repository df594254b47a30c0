/*
 * Models a redundancy link module whose checks matter only when the project's CPU is a redundant
 * NX3030. Before compile, verification checks I/O descriptions only. After compile, it checks the
 * fixed slot and runs RedundancyLinkVerifier over the RedundancyLinkParameters built in each
 * constructor. It then rewrites the CPU's NETA and NETB connector addresses from this module's
 * redundancy network string. Unless a CPU connector flag is set, it also requires an AL2317 cable
 * to a PX2612. UpdateRedundancyLink builds each address from RedundancyLinkNetwork, which is read
 * from a device parameter under ModuleType.
 */
namespace Evsatro.Devices.DeviceData.Modules
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.Accessories;
    using Evsatro.Devices.DeviceData.Cables;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.Redundancy;
    using Evsatro.Devices.Verification;
    using Evsatro.DiagramEditor.Verifications;
    using Evsatro.Resources;

    #endregion

    [Serializable]
    public class NX4010Data : ModuleDataBase, IRedundancyLinkData, IDeviceDataBase, IVerifiableOnCompilation, IHasRedundancyOptions
    {
        /// <summary>
        /// Module type passed to ParameterHelper.GetParameter when reading RedundancyLinkNetwork.
        /// </summary>
        public const int ModuleType = 49168;
         #region Constants

        /// <summary>
        /// Connector ids on the CPU device whose address parameters CopySubNetToCpuConnector
        /// rewrites.
        /// </summary>
        private const int NETAConnectorId = 8;
        private const int NETBConnectorId = 9;
        /// <summary>
        /// Rack slot this module must occupy when the CPU is redundant.
        /// </summary>
        private const int NX4010SlotInRack = 4;

        #endregion

        #region Constructors

        public NX4010Data()
            : base()
        {
            RedundancyLinkParameters = new RedundancyLinkParameters(this);
        }
        public NX4010Data(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
            RedundancyLinkParameters = new RedundancyLinkParameters(this);
        }

        #endregion

        #region Properties

         /// <summary>
         /// Both constructors build it from this instance. XmlIgnore keeps XmlSerializer from
         /// writing it, so a deserialized instance gets it back only through the parameterless
         /// constructor.
         /// </summary>
         [XmlIgnore]
        public RedundancyLinkParameters RedundancyLinkParameters { get; private set; }

        /// <summary>
        /// Yields exactly one entry: the redundancy network string, the device name and the object
        /// guid, with no connector.
        /// </summary>
        public IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice
        {
            get
            {
                yield return new RedundancyOptionsDevice(RedundancyLinkNetwork, DeviceName, this.MetaObject.ObjectGuid, null);
            }
        }

        /// <summary>
        /// Raw parameter text. UpdateRedundancyLink needs at least three comma-separated parts in
        /// it.
        /// </summary>
        private string RedundancyLinkNetwork
        {
            get
            {
                return ParameterHelper.GetParameter(0L, DeviceObject, ModuleType).Value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Before compile, only the I/O descriptions are checked and the base verification is
        /// skipped. After compile, the base runs first, then the redundancy checks. These stop
        /// early when the CPU is not NX3030Data or is not redundant.
        /// </summary>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {

            if (afterCompile == false)
            {
                DeviceHelper.VerifyIODescriptionsOfDevices(this, verifier);
            }
            else
            {
                base.Verify(verifier, afterCompile);

                IDeviceObject cpuDev = CoDeSysDeviceHelper.GetCpuDevice(DeviceObject.MetaObject.ProjectHandle);
                NX3030Data cpu = this.Configuration.GetDevice(cpuDev.MetaObject.ObjectGuid) as NX3030Data;
                if (cpu == null || cpu != null && !cpu.IsRedundant)
                {
                    return;
                }

                // A missing rack is reported the same way as a wrong slot.
                if (Rack == null || RackSlot != NX4010SlotInRack)
                {
                    string errorText = string.Format(CultureInfo.InvariantCulture, Strings.NX4010Data_NX4010SlotError, NX4010SlotInRack);
                    verifier.NotifyError(UniqueId, errorText);
                }

                RedundancyLinkVerifier verifierRedundancyLink = new RedundancyLinkVerifier(RedundancyLinkParameters);
                verifierRedundancyLink.Verify(verifier);

                // Runs as part of verification and may modify the CPU device object.
                CopySubNetToCpuConnector();

                // The PX2612 check runs when this CPU connector parameter is absent or parses as
                // false. Boolean.Parse throws on any text other than true or false.
                IParameter parameter = ParameterHelper.GetConnectorParameter(2147484932L, ParameterHelper.GetConnector(cpuDev, cpu.CPUConnectorModuleType));
                if (parameter == null || Boolean.Parse(parameter.Value) == false)
                {
                    this.VerifyPX2612(verifier);
                }
            }
        }

        /// <summary>
        /// Walks every AL2317 cable in the configuration and takes the device at the far end when
        /// either end is this module. One such cable ending at a PX2612 is enough. Otherwise an
        /// error is reported against this device.
        /// </summary>
        private void VerifyPX2612(IVerifier verifier)
        {
            List<AL2317Data> dev = new List<DeviceDataBase>(this.Configuration.GetDevicesByType(typeof(AL2317Data))).ConvertAll(new Converter<DeviceDataBase, AL2317Data>(deviceAL2317 => deviceAL2317 as AL2317Data));
            Guid nx4010Guid = this.DeviceObject.MetaObject.ObjectGuid;
            bool px2612Present = false;
            foreach (var device in dev)
            {
                Guid px2612Guid = System.Guid.Empty;
                if (device.FromDeviceGuid == nx4010Guid)
                {
                    px2612Guid = device.ToDeviceGuid;
                }
                else if (device.ToDeviceGuid == nx4010Guid)
                {
                    px2612Guid = device.FromDeviceGuid;
                }

                if (px2612Guid != System.Guid.Empty && this.Configuration.GetDevice(px2612Guid) is PX2612Data)
                {
                    px2612Present = true;
                    break;
                }
            }

            if (px2612Present == false)
            {
                verifier.NotifyError(DeviceObject.MetaObject.ObjectGuid, Strings.NX4010Data_NoPX2612);
            }
        }

        /// <summary>
        /// Acts only for a CPU named NX3030. It first reads the CPU object. If the NETA connector's
        /// parameter 1 differs from the network string ending in 1, it reopens the object for
        /// modification and stores it again. NETA gets endings 1 and 2, NETB gets 9 and 10. When
        /// NETA already matches, nothing is written, even if NETB differs.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        private void CopySubNetToCpuConnector()
        {
            _3S.ElreVia.Core.IProject project = AP.Deps.Engine.Projects.PrimaryProject;
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(project.Handle);
            if (cpuDevice.DeviceInfo.Name.Equals("NX3030"))
            {
                IMetaObject mo = AP.Deps.ObjectMgr.GetObjectToRead(project.Handle, cpuDevice.MetaObject.ObjectGuid);
                bool updateLink = false;
                foreach (IConnector conector in (mo.Object as IDeviceObject).Connectors)
                {
                    if (conector.ConnectorId == NETAConnectorId && ParameterHelper.GetConnectorParameter(1L, conector).Value != UpdateRedundancyLink("1"))
                    {
                        updateLink = true;
                    }
                }

                if (updateLink == true)
                {
                    IMetaObject emo = AP.Deps.ObjectMgr.GetObjectToModify(cpuDevice.MetaObject);
                    foreach (IConnector conector in (emo.Object as IDeviceObject).Connectors)
                    {
                        if (conector.ConnectorId == NETAConnectorId)
                        {
                            IParameter paramNetId = ParameterHelper.GetConnectorParameter(1L, conector);
                            IParameter paramLocalAdress = ParameterHelper.GetConnectorParameter(4L, conector);
                            IParameter paramPartnerAddress = ParameterHelper.GetConnectorParameter(13L, conector);
                            IParameter paramSubNetMask = ParameterHelper.GetConnectorParameter(5L, conector);
                            paramNetId.Value = UpdateRedundancyLink("1");
                            paramLocalAdress.Value = UpdateRedundancyLink("1");
                            paramPartnerAddress.Value = UpdateRedundancyLink("2");
                            paramSubNetMask.Value = UpdateRedundancyLink("2");
                        }

                        if (conector.ConnectorId == NETBConnectorId)
                        {
                            IParameter paramNetId = ParameterHelper.GetConnectorParameter(1L, conector);
                            IParameter paramLocalAdress = ParameterHelper.GetConnectorParameter(4L, conector);
                            IParameter paramPartnerAddress = ParameterHelper.GetConnectorParameter(13L, conector);
                            IParameter paramSubNetMask = ParameterHelper.GetConnectorParameter(5L, conector);
                            paramNetId.Value = UpdateRedundancyLink("9");
                            paramLocalAdress.Value = UpdateRedundancyLink("9");
                            paramPartnerAddress.Value = UpdateRedundancyLink("10");
                            paramSubNetMask.Value = UpdateRedundancyLink("10");
                        }
                    }

                    AP.Deps.ObjectMgr.SetObject(emo, true, null);
                }
            }
        }

        /// <summary>
        /// Keeps the first three comma-separated parts of RedundancyLinkNetwork, then appends a
        /// comma, a space, the given last part and a closing bracket. For example, "a,b,c,d" with
        /// "9" gives "a,b,c, 9]". Fewer than three parts throws IndexOutOfRangeException.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        private string UpdateRedundancyLink(string lastOctec)
        {
            string[] linkParameters = RedundancyLinkNetwork.Split(new char[] { ',' });
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}, {3}]", linkParameters[0], linkParameters[1], linkParameters[2], lastOctec);
        }
        #endregion
    }
}
