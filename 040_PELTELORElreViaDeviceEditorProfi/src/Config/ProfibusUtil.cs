/*
 * Checks the station addresses of a DP master's slaves and initializes the parameters of a new
 * slave, reaching the project through the device and object managers of APEnvironment. InitSlave
 * checks the slave out for modification and writes it back in its finally block, also after an
 * early return or an exception. Default user parameter data is cached per device GUID in the GSD
 * buffer passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceEditorProfibus.Data;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>Checks a DP master's configuration and sets up new slaves.</summary>
    class ProfibusUtil
    {
        private readonly GsdFileBuffer gsdBuffer;

        internal ProfibusUtil(GsdFileBuffer gsdBuffer)
        {
            this.gsdBuffer = gsdBuffer;
        }

        /// <summary>
        /// Every slave needs a station address of its own, other than the master's, and not above
        /// the master's highest station address (hsa).
        /// </summary>
        internal IEnumerable<CompileError> CheckMasterData(int projectHandle, Guid masterGuid)
        {
            List<CompileError> errors = new List<CompileError>();
            IDeviceManagerInfo masterInfo = APEnvironment.DeviceMgr.CreateInfo(projectHandle, masterGuid);
            string masterName = masterInfo.Object.MetaObject.Name;
            foreach (IConnector connector in masterInfo.FindConnectors(ModuleTypeIds.DpMaster))
            {
                // Only connectors holding a master parameter set are checked, since
                // DPBusParameterSet.Load reads that parameter.
                if (!connector.HostParameterSet.Contains(MasterParams.MasterPrmSet.Id))
                    continue;
                DPBusParameterSet master = new DPBusParameterSet();
                master.Load(connector);
                // The set starts with the master's own address, so a slave on it is reported as in
                // use. Example: a master at 1 with hsa 126 and slaves at 3, 3, 1 and 130: the
                // second 3 and the 1 are in use, and 130 is above hsa. One slave can get both
                // errors.
                HashSet<byte> used = new HashSet<byte> { master.stationAddress };
                foreach (SlaveConfig slave in new ProfibusData().LoadSlaves(masterInfo.Object as IDeviceObject, false))
                {
                    byte address = slave.comParameters.stationAddress;
                    string slaveName = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, slave.guid).Name;
                    if (!used.Add(address))
                        errors.Add(new CompileError(masterGuid, slave.guid, string.Format(Strings.ErrorStationAddressInUse, slaveName, address)));
                    if (address > master.hsa)
                        errors.Add(new CompileError(masterGuid, slave.guid, string.Format(Strings.ErrorStationAddressAboveHsa, slaveName, address, masterName, master.hsa)));
                }
            }
            return errors;
        }

        /// <summary>
        /// Gives a new slave its station address and watchdog time (each only when not 0) and its
        /// structured-parameter bit, and marks it initialized. Empty user parameter data starts
        /// from the defaults of the slave's description.
        /// </summary>
        internal void InitSlave(IDeviceObject device, int stationAddress, uint watchdogTime, bool prmStructure)
        {
            IMetaObject metaObject = null;
            try
            {
                metaObject = APEnvironment.ObjectMgr.GetObjectToModify(device.MetaObject);
                IConnector connector = ConfigManager.GetSlaveConnector(APEnvironment.DeviceMgr.CreateInfo(metaObject.ProjectHandle, metaObject.ObjectGuid));
                // A device without a slave connector stops here; the finally still writes the
                // unchanged object back.
                if (connector == null)
                    return;
                IParameterSet ps = connector.HostParameterSet;
                // 0 keeps the current address, and likewise the current watchdog time.
                if (stationAddress != 0)
                    ps.GetParameter(SlaveParams.StationAddress.Id).Value = stationAddress.ToString();
                IParameter prmSet = ps.GetParameter(SlaveParams.SlavePrmSet.Id);
                if (watchdogTime != 0 && prmSet != null && prmSet.SubElements.Contains(SlavePrmComponents.watchdogTime.Name))
                    prmSet.SubElements[SlavePrmComponents.watchdogTime.Name].Value = watchdogTime.ToString();
                IDataElement userPrmData = ProfibusData.UserPrmData(ps);
                if (userPrmData != null)
                {
                    byte[] data = ParameterUtil.GetByteArray(userPrmData.Value);
                    // The clone keeps the array cached in the GSD buffer unchanged when byte 2 is
                    // edited below.
                    if (data.Length == 0)
                        data = (byte[])DefaultUserPrmData(metaObject.ObjectGuid, userPrmData).Clone();
                    // Bit 3 of byte 2: 0x80 becomes 0x88 when set, and 0x88 becomes 0x80 when
                    // cleared; shorter data is written back unchanged.
                    if (data.Length >= 3)
                        data[2] = (byte)(prmStructure ? data[2] | 0x08 : data[2] & ~0x08);
                    userPrmData.Value = ParameterUtil.FormatByteArray(data);
                }
                // Marked even when the slave has no user parameter data.
                DeviceInitStatus.SetInitialized(connector);
            }
            finally
            {
                if (metaObject != null && metaObject.IsToModify)
                    APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
            }
        }

        /// <summary>
        /// Returns the cached array for the GUID. On a miss it reads the element's default value
        /// and caches that very array, so callers must not change the result in place.
        /// </summary>
        private byte[] DefaultUserPrmData(Guid deviceGuid, IDataElement userPrmData)
        {
            byte[] data;
            if (!gsdBuffer.TryGetDefaultUserPrmData(deviceGuid, out data))
            {
                data = ParameterUtil.GetByteArray(userPrmData.DefaultValue);
                gsdBuffer.SetDefaultUserPrmData(deviceGuid, data);
            }
            return data;
        }
    }
}
