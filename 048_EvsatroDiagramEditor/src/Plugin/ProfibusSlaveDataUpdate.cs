using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.DiagramEditor.Plugin.ProfibusReflections;
using Evsatro.Devices;
using System.Linq;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using _3S.ElreVia.Core.Device;
using CodeBase.Enuns;
using CodeBase.Extensions;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ProjectUpdate;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// ProfibusSlaveRedundancy helps in updating the Profibus Parameters for Profibus Slave in redundant devices. 
    /// 
    /// 1. The input of the Minimum TSDR time will be accepted automatically.
    /// 2. Symbolic values won't be accepted, instead the raw value will be written to the factor parameter.
    /// 3. UCTS_CONTROL_counter will be incremented/reset by the  DP-master module and exchanged regardless of the configuration.         
    /// 4. The Watchdog time will be adjusted to 1 second so that master can monitor the slave without any issues.             
    ///         // BUSINESS LOGIC - Bklyn-2237
    ///                More in depth Explanation:
    ///				Master is defined has having two Parameters:
    ///		        •	Slave Watchdog Time: -  Configured Parameters Data, which contains Factor 1 and Factor 2 which together will create number representing time. This parameter is given to slave nodes by master when cycle starts.
    ///		        •	Watchdog Time:              - Time from baudrate by which the slave will detect that the master is not sending data. This is not configurable and will change based on Baudrate.
    ///		        Slave is defined has having two parameters:
    ///		        •	Minimum TSDR Time      - Time used by the slave to verify if master has sent next message to slave
    ///		        •	Slave Parameterization Data contains Factor 1 and Factor2 - The factors we see in the configuration are a cd2e tag and not just computed when we compile
    ///		        -	It is a value used to determine time and is Factor 1 * Factor 2 = Watchdog Time
    ///		        Based on this we defined the algoritm described below:
    ///		        •	Compute the minimum required Factor from the current Baudrate - Wato this / Baudrate. Translate into factors that are represented on CoDeSys.
    ///		        •	If the current watchdog is less than the minimum normal i.e (if(Master.BaudRate > 99) MIN=40ms Else MIN=130ms)
    ///		        1.	Adjust the Master’s Slave Watchdog Time.
    ///		        a.	Fact 1 and Fact 2(The Configured Parmeters for master) are adjusted internally to not go below the minimum value of (40ms if Baudrate > 99) or (130ms otherwise)
    ///		        b.	Symbolic values are no longer applied, instead they will contain the set values
    ///		        2.	Adjust the Slave Device Fact 1 and 2 and Minimum TSDR
    ///		        a.	The Minimum TSDR field in the device is user editable and will be accepted from the user as is with no operations run against the value
    ///		        b.	Fact 1 and Fact 2 are set to the required values on the slave devices when master’s values are updated, with the minimum value of 40ms applied when baud rate is > 99 or 130ms otherwise
    ///		        c.	Symbolic values are no longer applied, instead they will contain the set values, the factors are no longer configurable in our product so we are removing the symbolic value for them and overwriting them with the document value
    ///		        If the values of the factors in the master are user adjusted to be higher than the defaults:
    ///		        •	The slaves are not internally adjusted, for determination of when the slave detects that the master watchdog has passed and it needs to respond with fail safe values. MORE DETAILS BELOW ON WHY
    /// 
    /// ---------------------------------  Investigations ------------------------------------------------
    /// Results of Prototype investigation when changing master's Slave Watchdog Time (Set Value fields on Devices)
    /// 
    /// Master -> Minimum baud rate 9.6, Maximum baud rate is 1.5, Current Baud rate is 1.5
    /// Slave 1 -> MIN Tsdr  => 45, Fack1 => 3, Fack2 => 5, Watchdog => 15ms
    /// Slave 2 -> MIN Tsdr  => 630, Fack1 => 5, Fack2 => 255, Watchdog => 1275ms
    /// Step ONE
    /// ---------
    /// What happens if you set Fack1 == 1, Fack2 == 1. Watchdog == 1 ms
    /// Nothing happens, The Watchdog for master goes to 1ms,   but Slave 1 and Slave 2 still remain Fack1 == 3, Fack2 == 5, Watchdog => 15ms, Fack1 == 5, Fack2 == 255, Watchdog => 1275ms. hence Redundant pair goes into fail safe mode
    /// 
    /// 
    /// Step Two
    /// --------
    /// What happens if you set Fack1 == 5, Fack2 == 5, Watchdog == 25ms.  (Master Tsdr cascades to 25)
    /// Slave 1 -> Fack1 => 5, Fack2 => 7, Watchdog => 35ms, MIN Tsdr  => 35 if you do not Manaully enter in new MIN TSDR
    /// Slave 2 -> MIN Tsdr  => 25, Fack1 => 5, Fack2 => 5, Watchdog => 25ms
    /// Redundant pair functions perfectly, Slave 1 and Slave 2 alternate playing the primary role (Product is a little noisy which we internally use to know who is the primary)
    /// 
    /// If I set Fack1 == 5, Fack2 == 5, Watchdog == 25ms.  And change Min Tsdr to 25 (we need to verify if we should)
    /// Slave 1 -> Fack1 => 5, Fack2 => 7, Watchdog => 35ms, MIN Tsdr  => 25
    /// Slave 2 -> MIN Tsdr  => 25, Fack1 => 5, Fack2 => 5, Watchdog => 25ms
    /// Redundant pair functions perfectly, Slave 1 and Slave 2 alternate playing the primary role (Product is a little noisy which we internally use to know who is the primary)
    /// 
    /// When I set
    /// Fack1 == 5, Fack2 == 5, Watchdog == 25ms.
    /// MIN Tsdr = 35 for both Slave 1 and Slave 2 
    /// Redundant pair Fails and goes into safe mode.
    /// 
    /// 
    /// Observations
    /// ------------
    /// 1. Because of Factors Slave 1 will always be 15 ms more than master when Fact1 = 5, Fact 2 = 5, when trying to adjust For slave 1, you may have to make the time be somewhere they both may both agree on, Say their overlaps start at 45 ms, which would make the Fact1 be 9, and the Fact2 be 5 or the time 45 has to apply to both slave 1,2 Fact1 = 9, Fact2 = 5
    /// 3. Users now due to having Validation on Minimum Time will be able to adjust Minimum TSDR if the Slave Watchdog Time factors cascade it
    /// 
    /// 13.11.2018: Redmine #3814 - TSDR is for all baudrates hence this is also valid for 21.9.
    /// </summary>
    [TypeGuid("{7B0AB3F2-1E64-4AD0-98D5-6D78EDFF88F8}")]
    [SystemInterface("ProfibusSlaveRedundancy")]
    public class ProfibusSlaveDataUpdate
    {
        /// <summary>
        /// The Minimum value based on the decision 21.9
        /// </summary>
        private const uint MinSlaveRedundantWdTime = 1000u;

        /// <summary>
        /// These are fieldbus parameter IDs read from the master's "Common.DP" connector; they must
        /// match the device description.
        /// </summary>
        private const long ProfibusBaudRateParameterId = 327680L;
        private const long TimingPropertiesParameterGroupId = 524289L;

        /// <summary>
        /// Event handlers record pending work in these fields, and OnApplicationIdle consumes it;
        /// access happens under lock(this).
        /// </summary>
        private bool _addProfibusSlave;
        private bool _modfiedProfibusMaster;
        private bool _isPasting;
        private Guid _guidProfibusSlave;
        private Guid _guidProfibusMaster;

        public ProfibusSlaveDataUpdate()
        {
            _3S.ElreVia.Core.SystemInstances.ObjectMgr.ObjectAdded += ObjectMgr_ObjectAdded;
            _3S.ElreVia.Core.SystemInstances.ObjectMgr.ObjectModified += ObjectMgr_ObjectModified;
            System.Windows.Forms.Application.Idle += OnApplicationIdle;
        }

        /// <summary>
        /// Updates the slave data of the profibus after scan network or project convert.
        /// </summary>
        /// <param name="slave">Profibus objectGuid</param>
        public void UpdateProfibusSlaveData(Guid slave, int projectHandle)
        {
            // An empty master GUID skips the baud-rate lookup, so min starts at 0 and only the
            // redundant pair minimum can raise it.
            UpdateProfibusSlaveData(slave, Guid.Empty, projectHandle);
        }

        /// <summary>
        /// Updates the slave data of the profibus after scan network or project convert.
        /// </summary>
        /// <param name="slave">Profibus objectGuid</param>
        /// <param name="master">Profibus objectGuid</param>
        public void UpdateProfibusSlaveData(Guid slave, Guid master, int projectHandle)
        {
            var objectsImportedManager = global::SafetySupport.Plugin.SystemInstances.ObjectsImported;

            // During a safety import, the object is fetched through the imported-objects manager
            // so the change joins that import.
            IMetaObject m = objectsImportedManager != null
                ? objectsImportedManager.GetObjectToModify(projectHandle, slave)
                : _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToModify(projectHandle, slave);

            foreach (IConnector connector in (m.Object as IDeviceObject).Connectors)
            {
                if (connector.HostParameterSet != null)
                {
                    ParameterSetAdapter paramSet = new ParameterSetAdapter(
                        connector.HostParameterSet as IParameterSet2);
                    // Reading a value and writing it back unchanged stores it as an explicit value
                    // on the parameter.
                    paramSet.Write(SlaveParams.StationAddress.Id,
                        (byte)paramSet.ReadNumber<byte>(SlaveParams.StationAddress.Id));

                    StructParameter structParameter = paramSet.ReadStruct(SlaveParams.SlavePrmData.Id);
                    if (structParameter.Exists)
                    {
                        structParameter.Write(SlavePrmDataComponents.MinTsdr.Name,
                            (byte)structParameter.ReadNumber<byte>(SlavePrmDataComponents.MinTsdr.Name));
                        var fact1Param = structParameter.ReadNumber<int>(SlavePrmDataComponents.Fact1.Name);
                        var fact2Param = structParameter.ReadNumber<int>(SlavePrmDataComponents.Fact2.Name);
                        // Missing factors count as 0, which feeds a zero into the watchdog time
                        // calculation.
                        var fact1 = fact1Param.Exists ? fact1Param.NumericValue : 0;
                        var fact2 = fact2Param.Exists ? fact2Param.NumericValue : 0;
                        uint currentWd = (uint)ProfibusHelper.GetWatchdogTime(fact1, fact2);
                        uint min = 0;

                        if (!master.Equals(Guid.Empty))
                        {
                            IDeviceObject masterDevice = CoDeSysDeviceHelper.GetDevice(projectHandle, master);
                            IConnector connector1 = masterDevice?.Connectors.GetConnector("Common.DP");
                            IParameter8 paremeterSet8Master = connector1 != null ? ParameterHelper.GetConnectorParameter(ProfibusBaudRateParameterId, connector1) : null;

                            if (paremeterSet8Master != null && paremeterSet8Master.SubElements.Contains("baudrate"))
                            {
                                int value = 0;
                                if (int.TryParse(paremeterSet8Master.SubElements["baudrate"].Value, out value) && Enum.IsDefined(typeof(BaudRateIdentifierEnum), value))
                                {
                                    string identifier = Enum.GetName(typeof(BaudRateIdentifierEnum), value);
                                    IParameter8 minTSDRMaster = ParameterHelper.GetConnectorParameter(TimingPropertiesParameterGroupId, connector1);
                                    if (minTSDRMaster != null && minTSDRMaster.SubElements.Contains(identifier))
                                    {
                                        uint minValue = 0;
                                        // A per-baud-rate minimum that cannot be parsed falls back
                                        // to the current watchdog, which then leaves the factors
                                        // unchanged below.
                                        min = uint.TryParse(minTSDRMaster.SubElements[identifier].Value, out minValue) ? minValue : currentWd;
                                    }
                                }
                            }
                        }

                        // In a redundant pair, the watchdog is never set below 1000, whatever the
                        // baud rate table says.
                        if (RedundancyHelper.GetRedundancyInfo(projectHandle) == RedundancyInfoEnum.Pair)
                        {
                            if (min < MinSlaveRedundantWdTime)
                            {
                                min = MinSlaveRedundantWdTime;
                            }
                        }

                        // A value at or above min is kept; only a lower value is overwritten with
                        // the factors for min.
                        if (currentWd >= min)
                        {
                            // BUSINESS LOGIC - Bklyn-2237
                            // We will not Call ApplyRedundantProfibusSlaveSettingsDataCallback and write Fact1, Fact2, StationStatus and UserPrmData to the Slave if the 
                            // cascading Minimum TSDR value is the same as Default because the Minimum value(40) can never be independently changed by users

                            //dummy setObject only to update the status of the project.
                            _3S.ElreVia.Core.SystemInstances.ObjectMgr.SetObject(m, false, null);
                            // Returning here skips any later connectors, and the object is saved
                            // without the true flag used at the end.
                            return;
                        }

                        // Fact1 and Fact2 are chosen so that GetWatchdogTime gives min, or as
                        // close as the factor ranges allow.
                        ProfibusHelper.GetWatchdogFactor(min, out fact1, out fact2);

                        structParameter.Write(SlavePrmDataComponents.Fact1.Name, fact1);
                        structParameter.Write(SlavePrmDataComponents.Fact2.Name, fact2);

                        //Station Status is managed by the AP

                        structParameter.Write(SlavePrmDataComponents.StationStatus.Name,
                            (byte)structParameter.ReadNumber<byte>(SlavePrmDataComponents.StationStatus.Name));

                        //User Prm Data
                        StructParameter userPrmData = structParameter.ReadStruct(SlavePrmDataComponents.UserPrmData.Name);
                        if (userPrmData.Exists)
                        {
                            ArrayParameter<byte> userParam = userPrmData.ReadArray<byte>(UsrPrmDataComponents.UserParameter.Name);
                            userPrmData.Write(UsrPrmDataComponents.UserParameter.Name, 
                                ParamUtil.CreateIECArray(userParam.ArrayElements));
                        }

                        // Writing the value back unchanged fixes the current symbolic flag as an
                        // explicit value.
                        bool symbolicValue = (bool)paramSet.ReadBool(SlaveParams.SymbolicValues.Id);

                        paramSet.Write(SlaveParams.SymbolicValues.Id, symbolicValue);
                    }
                }
            }

            // Every connector's changes are saved together with one SetObject call.
            _3S.ElreVia.Core.SystemInstances.ObjectMgr.SetObject(m, true, null);
        }

        /// <summary>
        /// Catches the added events of the profibus or the slaves.
        /// </summary>
        private void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e)
        {
            // Events during a project update are ignored; the update is expected to call
            // UpdateProfibusSlaveData itself.
            if (ProjectUpdate.IsUpdating)
            {
                return;
            }

            IMetaObjectStub objectStub = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(IDeviceObject).IsAssignableFrom(objectStub.ObjectType))
            {
                IDeviceObject obj = CoDeSysDeviceHelper.GetDevice(objectStub.ProjectHandle, objectStub.ObjectGuid);
                // Added slaves are only queued in a redundant pair; only the last added slave GUID
                // is kept before the next idle.
                if (obj != null && ProfibusHelper.IsProfibusSlave(obj.DeviceInfo.Categories) && 
                    RedundancyHelper.GetRedundancyInfo(obj.MetaObject.ProjectHandle) == RedundancyInfoEnum.Pair)
                {
                    lock (this)
                    {
                        this._guidProfibusSlave = obj.MetaObject.ObjectGuid;
                        this._addProfibusSlave = true;
                        this._isPasting = CoDeSysDeviceHelper.IsPasting;
                    }
                }
            }

            // Without a UI there is no idle loop, so the pending work is processed immediately.
            if (CoDeSysDeviceHelper.IsNoUI)
            {
                OnApplicationIdle(sender, e);
            }
        }

        /// <summary>
        /// Catches the modified events of the profibus or the slaves.
        /// </summary>
        private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e)
        {
            if (ProjectUpdate.IsUpdating)
            {
                return;
            }

            IMetaObjectStub objectStub = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
            if (typeof(IDeviceObject).IsAssignableFrom(objectStub.ObjectType))
            {
                IDeviceObject obj = CoDeSysDeviceHelper.GetDevice(objectStub.ProjectHandle, objectStub.ObjectGuid);
                // Any modification to a master queues all its children, with no check for
                // redundancy here.
                if (obj != null && ProfibusHelper.IsProfibusMaster(obj.DeviceInfo.Categories))
                {
                    lock (this)
                    {
                        this._guidProfibusMaster = obj.MetaObject.ObjectGuid;
                        this._modfiedProfibusMaster = true;
                    }
                }
            }

            if (CoDeSysDeviceHelper.IsNoUI)
            {
                OnApplicationIdle(sender, e);
            }
        }

        /// <summary>
        /// Calls the <seealso cref="UpdateProfibusSlaveData(Guid, Guid, int)"/>
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            IProject project = _3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject;

            // This unlocked read is only a quick pre-check; the flags are read again under the
            // lock.
            if (_addProfibusSlave || _modfiedProfibusMaster)
            {
                lock (this)
                {
                    // A pending slave add is handled first; a pending master update then waits for
                    // the next idle call.
                    if (_addProfibusSlave)
                    {
                        _addProfibusSlave = false;
                        if (project != null &&
                            _3S.ElreVia.Core.SystemInstances.ObjectMgr.ExistsObject(project.Handle, _guidProfibusSlave))
                        {
                            UpdateProfibusSlaveData(_guidProfibusSlave, project.Handle);
                        }

                        _addProfibusSlave = false;
                        _isPasting = false;
                    }
                    else
                    {
                        _modfiedProfibusMaster = false;
                        if (project != null &&
                            _3S.ElreVia.Core.SystemInstances.ObjectMgr.ExistsObject(project.Handle, _guidProfibusMaster))
                        {
                            // Every sub-object of the master is passed in as a slave; each one
                            // must be a device with connectors, or the cast in
                            // UpdateProfibusSlaveData fails.
                            foreach (Guid slaveGuid in CoDeSysDeviceHelper.GetDevice(project.Handle, _guidProfibusMaster).MetaObject.SubObjectGuids)
                            {
                                UpdateProfibusSlaveData(slaveGuid, _guidProfibusMaster, project.Handle);
                            }
                        }

                        _modfiedProfibusMaster = false;
                    }
                }
            }
        }
    }
}
