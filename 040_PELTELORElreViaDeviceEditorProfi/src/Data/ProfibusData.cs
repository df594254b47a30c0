/*
 * Declares the plain data of a DP master's bus parameters and of its slaves and modules, and fills
 * it from the device tree. LoadSlaves walks each DP master connector and keeps the child devices
 * that have a slave connector. LoadSlaveConfig reads station address, flags, watchdog time and
 * user parameter bytes, and modules only on request. UpdateSlavePrmStruct writes one bit back with
 * the same check-out and write-back as ProfibusUtil.InitSlave. Missing numeric components read as
 * 0 throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.DeviceEditorProfibus.Config;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Data
{
    /// <summary>The bus parameters of a DP master, from its master parameter set.</summary>
    class DPBusParameterSet
    {
        internal byte stationAddress;
        internal uint baudrate;
        internal ushort tslot;
        internal ushort minTsdr;
        internal ushort maxTsdr;
        internal uint ttr;
        internal byte hsa;
        internal byte maxRetryLimit;

        /// <summary>
        /// Callers make sure the connector holds the master parameter set, as CheckMasterData does.
        /// Each value is read as a long and narrowed by its cast without a range check, in C#'s
        /// default unchecked context: a stored hsa of 300 becomes 44.
        /// </summary>
        internal void Load(IConnector connector)
        {
            IDataElementCollection prm = connector.HostParameterSet.GetParameter(MasterParams.MasterPrmSet.Id).SubElements;
            stationAddress = (byte)Read(prm, MasterPrmComponents.stationAddress);
            baudrate = (uint)Read(prm, MasterPrmComponents.baudrate);
            tslot = (ushort)Read(prm, MasterPrmComponents.tslot);
            minTsdr = (ushort)Read(prm, MasterPrmComponents.minTsdr);
            maxTsdr = (ushort)Read(prm, MasterPrmComponents.maxTsdr);
            ttr = (uint)Read(prm, MasterPrmComponents.ttr);
            hsa = (byte)Read(prm, MasterPrmComponents.hsa);
            maxRetryLimit = (byte)Read(prm, MasterPrmComponents.maxRetryLimit);
        }

        /// <summary>
        /// Also used for slave and watchdog components; a missing component and a stored 0 both
        /// give 0.
        /// </summary>
        internal static long Read(IDataElementCollection prm, ParameterInfo component)
        {
            return prm.Contains(component.Name) ? ParameterUtil.GetNumeric(prm[component.Name].Value) : 0;
        }
    }

    /// <summary>The communication parameters of a slave.</summary>
    class SlaveComParameters
    {
        internal byte stationAddress;
        internal byte slFlag;
        internal ushort watchdogTime;
    }

    /// <summary>The parameter telegram data of a slave, with the defaults of its description.</summary>
    class SlavePrmData
    {
        /// <summary>
        /// Empty instead of null, so a slave without user parameter data yields zero-length arrays.
        /// </summary>
        internal byte[] userPrmData = new byte[0];
        internal byte[] defaultUserPrmData = new byte[0];
    }

    class ModuleConfig
    {
        /// <summary>
        /// ioConfig starts empty, while userParam and fParam stay null when the module lacks those
        /// parameters.
        /// </summary>
        internal byte[] ioConfig = new byte[0];
        internal byte[] userParam;
        internal byte[] fParam;
    }

    /// <summary>A module plugged into a slave.</summary>
    class ModuleDevice
    {
        internal Guid guid;
        internal ModuleConfig module;
    }

    class SlaveConfig
    {
        internal Guid guid;
        /// <summary>
        /// Created up front so LoadSlaveConfig can set their fields directly.
        /// </summary>
        internal SlaveComParameters comParameters = new SlaveComParameters();
        internal SlavePrmData slavePrmData = new SlavePrmData();
        internal List<ModuleDevice> modules = new List<ModuleDevice>();
    }

    /// <summary>Reads the slaves of a DP master and writes back what the controller adjusts.</summary>
    class ProfibusData
    {
        /// <summary>The slaves below the master's DP connectors, in their order.</summary>
        internal SlaveConfig[] LoadSlaves(IDeviceObject master, bool loadConnectorContents)
        {
            IDeviceManagerInfo masterInfo = APEnvironment.DeviceMgr.CreateInfo(master);
            List<SlaveConfig> slaves = new List<SlaveConfig>();
            foreach (IConnector connector in masterInfo.FindConnectors(Config.ModuleTypeIds.DpMaster))
            {
                foreach (IDeviceManagerInfo child in APEnvironment.DeviceMgr.GetChildDevices(connector))
                {
                    SlaveConfig slave = LoadSlaveConfig(child, loadConnectorContents);
                    // Children without a slave connector give null and are left out, so the array
                    // can be shorter than the child count.
                    if (slave != null)
                        slaves.Add(slave);
                }
            }
            return slaves.ToArray();
        }

        /// <summary>
        /// The slave's parameters, or null when the device is no DP slave. Its modules are read only
        /// with loadConnectorContents.
        /// </summary>
        internal SlaveConfig LoadSlaveConfig(IDeviceManagerInfo slaveInfo, bool loadConnectorContents)
        {
            IConnector connector = ConfigManager.GetSlaveConnector(slaveInfo);
            if (connector == null)
                return null;
            IParameterSet ps = connector.HostParameterSet;
            SlaveConfig slave = new SlaveConfig { guid = slaveInfo.ObjectGuid };
            // The station address is narrowed to a byte; slFlag and watchdog time stay 0 when
            // there is no slave parameter set.
            slave.comParameters.stationAddress = (byte)ParameterUtil.GetNumeric(ps.GetParameter(SlaveParams.StationAddress.Id).Value);
            IParameter prmSet = ps.GetParameter(SlaveParams.SlavePrmSet.Id);
            if (prmSet != null)
            {
                slave.comParameters.slFlag = (byte)DPBusParameterSet.Read(prmSet.SubElements, SlavePrmComponents.slFlag);
                slave.comParameters.watchdogTime = (ushort)DPBusParameterSet.Read(prmSet.SubElements, SlavePrmComponents.watchdogTime);
            }
            IDataElement userPrmData = UserPrmData(ps);
            if (userPrmData != null)
            {
                slave.slavePrmData.userPrmData = ParameterUtil.GetByteArray(userPrmData.Value);
                slave.slavePrmData.defaultUserPrmData = ParameterUtil.GetByteArray(userPrmData.DefaultValue);
            }
            if (loadConnectorContents)
            {
                // Only module connectors in master role are walked; a child device is added only
                // if it has a module child connector.
                foreach (IConnector moduleConnector in slaveInfo.FindConnectors(Config.ModuleTypeIds.Module, ConnectorRole.Master))
                {
                    foreach (IDeviceManagerInfo moduleInfo in APEnvironment.DeviceMgr.GetChildDevices(moduleConnector))
                    {
                        IConnector child = ConfigManager.GetModuleChildConnector(moduleInfo);
                        if (child != null)
                            slave.modules.Add(new ModuleDevice { guid = moduleInfo.ObjectGuid, module = LoadModule(child.HostParameterSet) });
                    }
                }
            }
            return slave;
        }

        private static ModuleConfig LoadModule(IParameterSet ps)
        {
            ModuleConfig module = new ModuleConfig();
            // Each array is read only if its parameter exists.
            if (ps.Contains(ModuleParams.ConfigData.Id))
                module.ioConfig = ParameterUtil.GetByteArray(ps.GetParameter(ModuleParams.ConfigData.Id).Value);
            if (ps.Contains(ModuleParams.ExtPrmData.Id))
                module.userParam = ParameterUtil.GetByteArray(ps.GetParameter(ModuleParams.ExtPrmData.Id).Value);
            if (ps.Contains(ModuleParams.FPrmData.Id))
                module.fParam = ParameterUtil.GetByteArray(ps.GetParameter(ModuleParams.FPrmData.Id).Value);
            return module;
        }

        /// <summary>
        /// Null when either the slave parameter data or its userPrmData sub-element is missing;
        /// InitSlave, LoadSlaveConfig and UpdateSlavePrmStruct all reach the bytes through it.
        /// </summary>
        internal static IDataElement UserPrmData(IParameterSet ps)
        {
            IParameter prmData = ps.GetParameter(SlaveParams.SlavePrmData.Id);
            return prmData != null && prmData.SubElements.Contains(SlavePrmComponents.userPrmData.Name) ? prmData.SubElements[SlavePrmComponents.userPrmData.Name] : null;
        }

        /// <summary>Sets or clears the structured-parameter bit (bit 3 of the third user parameter byte) of the slave.</summary>
        internal void UpdateSlavePrmStruct(int projectHandle, Guid slaveGuid, bool prmStructure)
        {
            IMetaObject metaObject = null;
            try
            {
                // Checked out before the connector is looked up. The finally writes it back
                // whenever it is still in modification, also when nothing changed.
                metaObject = APEnvironment.ObjectMgr.GetObjectToModify(projectHandle, slaveGuid);
                IConnector connector = ConfigManager.GetSlaveConnector(APEnvironment.DeviceMgr.CreateInfo(projectHandle, slaveGuid));
                IDataElement userPrmData = connector == null ? null : UserPrmData(connector.HostParameterSet);
                if (userPrmData != null)
                {
                    byte[] data = ParameterUtil.GetByteArray(userPrmData.Value);
                    // Data shorter than 3 bytes is not written; unlike InitSlave, empty data is
                    // not filled from defaults here.
                    if (data.Length >= 3)
                    {
                        // 0x80 becomes 0x88 when set; 0x88 becomes 0x80 when cleared.
                        data[2] = (byte)(prmStructure ? data[2] | 0x08 : data[2] & ~0x08);
                        userPrmData.Value = ParameterUtil.FormatByteArray(data);
                    }
                }
            }
            finally
            {
                if (metaObject != null && metaObject.IsToModify)
                    APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
            }
        }

        /// <summary>The watchdog time the master's description gives new slaves; 0 when it gives none.</summary>
        internal uint GetDefaultWatchdogTime(IDeviceObject master)
        {
            // Takes the first connector with a master parameter set; a missing watchdog component
            // gives 0, as does a master without such a connector.
            foreach (IConnector connector in master.Connectors)
            {
                if (connector.HostParameterSet.Contains(MasterParams.MasterPrmSet.Id))
                    return (uint)DPBusParameterSet.Read(connector.HostParameterSet.GetParameter(MasterParams.MasterPrmSet.Id).SubElements, MasterPrmComponents.watchdogTime);
            }
            return 0;
        }
    }
}
