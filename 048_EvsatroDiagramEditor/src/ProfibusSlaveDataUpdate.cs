/*
 * Keeps the watchdog factors and dependent defaults of redundant Profibus slaves in line with
 * their master. The object-manager and refactoring handlers only record pending work in fields.
 * That work runs later, when the application goes idle or the project is saved, or at once in
 * no-UI mode. UpdateProfibusSlaveData rewrites selected slave parameters so that their defaults
 * are recalculated. It then derives a target watchdog time from the master's baud rate and minimum
 * rules, and writes new factors when the current time differs.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using _3S.ElreVia;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Printing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Refactoring;
using Evsatro.Devices;
using Evsatro.Devices.ModuleBindings;
using Evsatro.Devices.ModuleBindings.Enums.BaudRate;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.DiagramEditor.ProfibusReflections;
using Evsatro.Devices.Configurations.Helpers;
using CodeBase.Enuns;
using CodeBase.Extensions;
using CodeObject;

namespace Evsatro.DiagramEditor {
    /// <summary>
    /// One instance wires itself into object-manager, refactoring, idle and save events from its
    /// constructor and acts only through those handlers.
    /// </summary>
    [SystemInterface("ProfibusSlaveRedundancy")]
    [TypeGuid("{7B0AB3F2-1E64-4AD0-98D5-6D78EDFF88F8}")]
    public class ProfibusSlaveDataUpdate {

        // Profibus slave identifiers
        #region identifiers

        /// <summary>
        /// Minimal Watchdog time for redundancy
        /// </summary>
        const uint MinSlaveRedundantWdTime = 1000; 

        /// <summary>
        /// The pending flags and Guids are set by the event handlers and cleared by
        /// ProcessPendingSlaveDataUpdates. Both sides take lock(this) when they change them.
        /// </summary>
        private bool _addProfibusSlave;
        private bool _modfiedProfibusMaster;
        private bool _isPasting;
        /// <summary>
        /// Set while a refactoring that renames a Profibus master is in progress; master
        /// modifications seen during that time are dropped rather than deferred.
        /// </summary>
        private bool _isRenamingProfibusMaster;
        /// <summary>
        /// Only one slave and one master Guid are held, so a second event of the same kind before
        /// processing overwrites the first and only the latest is handled.
        /// </summary>
        private Guid _guidProfibusSlave;
        private Guid _guidProfibusMaster;

        /// <summary>
        /// Subscribes to the events that drive all processing; without this constructor running, no
        /// pending update is ever recorded or processed.
        /// </summary>
        public ProfibusSlaveDataUpdate() {
            AP.Deps.ObjectMgr.ObjectAdded += ObjectMgr_ObjectAdded;
            AP.Deps.ObjectMgr.ObjectModified += ObjectMgr_ObjectModified;

            AP.Deps.RefactoringService.RefactoringPerforming += RefactoringService_RefactoringPerforming;
            AP.Deps.RefactoringService.RefactoringCommitted += RefactoringService_RefactoringCommitted;
            AP.Deps.RefactoringService.RefactoringAborted += RefactoringService_RefactoringAborted;

            Application.Idle += OnApplicationIdle;
            AP.Deps.ObjectMgr.ProjectSaving += OnProjectSaving;
        }
        #endregion identifiers

        #region public methods

        /// <summary>
        /// Methos to update ProfibusSlave data in Diagram editor
        /// </summary>
        /// <param name="slave">Guid of the ProfibusSlave device</param>
        /// <param name="projectHandle">Project Handle</param>
        public void UpdateProfibusSlaveData(Guid slave, int projectHandle) {
            // Passing Guid.Empty skips the master baud-rate lookup, so the target watchdog time
            // starts at 0 and comes only from the minimum rules.
            UpdateProfibusSlaveData(slave, Guid.Empty, projectHandle);
        }

        /// <summary>
        /// Methos to update ProfibusSlave data in Diagram editor
        /// </summary>
        /// <param name="slave">Guid of the ProfibusSlave device</param>
        /// <param name="master">The Guid of the Profibus master device</param>
        /// <param name="projectHandle">Project Handle</param>
        public void UpdateProfibusSlaveData(Guid slave, Guid master, int projectHandle) {
            // Uses the imported-objects accessor when one is available; otherwise it falls back to
            // the object manager for the modifiable object.
            var objectManagerAccessor = SafetySupport.Plugin.AP.ObjectsImported;
            var desktopSlave = objectManagerAccessor != null ? objectManagerAccessor.GetObjectToModify(projectHandle, slave) : AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, slave);
            // The stub is used only for the redundancy and minimum-watchdog checks below.
            var stubSlave = desktopSlave.ToStub();

            // Only connectors with a host parameter set are touched; the device is assumed to be
            // an IDeviceObject.
            foreach (IConnector con in (desktopSlave.Object as IDeviceObject).Connectors) {
                if (con.HostParameterSet != null) {
                    ParameterSetAdapter adapter = new ParameterSetAdapter(con.HostParameterSet as IParameterSet2);

                    // setting StationAddress value to same value to trigger "station address" default recalculation that depends on final redundancy status
                    adapter.Write(SlaveParams.StationAddress.Id, (Byte)adapter.ReadNumber<Byte>(SlaveParams.StationAddress.Id));

                    StructParameter userPrmData = adapter.ReadStruct(SlaveParams.SlavePrmData.Id);
                    if (userPrmData.Exists) {
                        // setting MinTsdr value to same value to trigger "MinTsdr" default recalculation that depends on final redundancy status
                        userPrmData.Write(SlavePrmDataComponents.MinTsdr.Name, (Byte)userPrmData.ReadNumber<Byte>(SlavePrmDataComponents.MinTsdr.Name));

                        // retrieve watchdog factors value (UDINT)
                        NumberParameter<Int32> fact1 = userPrmData.ReadNumber<Int32>(SlavePrmDataComponents.Fact1.Name);
                        NumberParameter<Int32> fact2 = userPrmData.ReadNumber<Int32>(SlavePrmDataComponents.Fact2.Name);
                        // A missing factor counts as 0 when computing the slave's current watchdog
                        // time.
                        Int32 fact1Value = fact1.Exists ? fact1.NumericValue : 0;
                        Int32 fact2Value = fact2.Exists ? fact2.NumericValue : 0;
                        uint watchdogTime = (uint)ProfibusHelper.GetWatchdogTime(fact1Value, fact2Value);

                        // Watchdog time depends on profibus master baudrate
                        uint masterWdTime = 0;
                        // The lookup chain reads the master's "baudrate" diagnostic value and
                        // requires it to be a defined BaudRateIdentifierEnum value. It then uses
                        // that enum name as the sub-element key in a second parameter, whose value
                        // is the watchdog time for that baud rate. Any missing link leaves
                        // masterWdTime at 0.
                        if (!master.Equals(Guid.Empty)) {
                            var ms = CoDeSysDeviceHelper.GetDevice(projectHandle, master);
                            var masterDPConnector = ms?.Connectors.GetConnector("Common.DP", null);
                            var masterDiagParameter = masterDPConnector != null ? ParameterHelper.GetConnectorParameter(327680L, masterDPConnector) : null;
                            if (masterDiagParameter?.SubElements.Contains("baudrate") == true) {
                                int baudrateID;
                                if (int.TryParse(masterDiagParameter.SubElements["baudrate"].Value, out baudrateID)) {
                                    if (Enum.IsDefined(typeof(BaudRateIdentifierEnum), baudrateID)) {
                                        string baudrateName = Enum.GetName(typeof(BaudRateIdentifierEnum), baudrateID);
                                        var masterBaudrateParameter = ParameterHelper.GetConnectorParameter(524289L, masterDPConnector);
                                        if (masterBaudrateParameter?.SubElements.Contains(baudrateName) == true) {
                                            uint wdTime;
                                            // If that value does not parse as uint, the slave's
                                            // own current time is used, so the comparison below
                                            // matches unless a minimum rule overrides it.
                                            masterWdTime = uint.TryParse(masterBaudrateParameter.SubElements[baudrateName].Value, out wdTime) ? wdTime : watchdogTime;
                                        }
                                    }
                                }
                            }
                        }

                        // Enforcement takes precedence and sets 2000 regardless of the master.
                        // Otherwise a redundant slave is raised to at least
                        // MinSlaveRedundantWdTime; for example, a master value of 400 becomes
                        // 1000, while 1500 stays 1500.
                        if (ProfibusHelper.ShouldEnforceMinProfibusWatchdogTime(stubSlave)) {
                            masterWdTime = 2000;
                        }
                        else if (stubSlave.GetRedundancyInfoFrom() == RedundancyInfoEnum.Redundant && masterWdTime < MinSlaveRedundantWdTime) {
                            masterWdTime = MinSlaveRedundantWdTime;
                        }

                        // If WdTime does not match we set WdFacts for final WdTime
                        if (watchdogTime == masterWdTime) {
                            AP.Deps.ObjectMgr.SetObject(desktopSlave, false, null);
                            return;
                        }

                        // Converts the target time back into the two factors, which replace the
                        // stored ones.
                        ProfibusHelper.GetWatchdogFactor(masterWdTime, out fact1Value, out fact2Value);
                        userPrmData.Write(SlavePrmDataComponents.Fact1.Name, fact1Value);
                        userPrmData.Write(SlavePrmDataComponents.Fact2.Name, fact2Value);

                        // setting stationStatus value to same value to guarantee ReportStationStatus remains compatible
                        userPrmData.Write(SlavePrmDataComponents.StationStatus.Name, (Byte)userPrmData.ReadNumber<Byte>(SlavePrmDataComponents.StationStatus.Name));

                        // removing and restoring UserPrmData array to avoid raw unions interpretation when compiling
                        StructParameter userPrmDataChild = userPrmData.ReadStruct(SlavePrmDataComponents.UserPrmData.Name);
                        // Rebuilds the user parameter bytes as a fresh IEC array from the existing
                        // elements, keeping their values.
                        if (userPrmDataChild.Exists) {
                            ArrayParameter<byte> userPrmDataValues = userPrmDataChild.ReadArray<byte>(UsrPrmDataComponents.UserParameter.Name);
                            userPrmDataChild.Write(UsrPrmDataComponents.UserParameter.Name, ParamUtil.CreateIECArray(userPrmDataValues.ArrayElements));
                        }

                        // setting symbolic value to same value to make symbolic values calculates remains compatible
                        bool initialValue = (bool)adapter.ReadBool(SlaveParams.SymbolicValues.Id);
                        // Writing the unchanged value back keeps symbolic-value handling
                        // consistent after the edits above.
                        adapter.Write(SlaveParams.SymbolicValues.Id, initialValue);
                    }
                }
            }

            // Reached only when no connector took the early return, for example when none has a
            // SlavePrmData struct.
            AP.Deps.ObjectMgr.SetObject(desktopSlave, true, null);
        }

        #endregion public methods

        #region event methods

        /// <summary>
        /// Like the other handlers, this ignores events while a project update is running.
        /// </summary>
        private void RefactoringService_RefactoringPerforming(object sender, RefactoringExecutionEventArgs e) {
            if (Devices.ProjectUpdate.ProjectUpdate.IsUpdating) {
                return;
            }
            if (HasProfibusMasterRenameOperation(e.Operation)) {
                _isRenamingProfibusMaster = true;
            }
        }

        /// <summary>
        /// Commit and abort both end the rename window, so master modifications are acted on again
        /// afterwards.
        /// </summary>
        private void RefactoringService_RefactoringCommitted(object sender, RefactoringCommittedEventArgs e) {
            if (Devices.ProjectUpdate.ProjectUpdate.IsUpdating) {
                return;
            }
            if (HasProfibusMasterRenameOperation(e.Operation)) {
                _isRenamingProfibusMaster = false;
            }
        }

        private void RefactoringService_RefactoringAborted(object sender, RefactoringAbortedEventArgs e) {
            if (Devices.ProjectUpdate.ProjectUpdate.IsUpdating) {
                return;
            }
            if (HasProfibusMasterRenameOperation(e.Operation)) {
                _isRenamingProfibusMaster = false;
            }
        }

        /// <summary>
        /// Records only devices in the Profibus slave category whose redundancy info is Redundant;
        /// other additions leave the pending state unchanged.
        /// </summary>
        private void ObjectMgr_ObjectAdded(object sender, ObjectEventArgs e) {
            if (Devices.ProjectUpdate.ProjectUpdate.IsUpdating) {
                return;
            }

            var metaObject = e.ProjectHandle.ToStub(e.ObjectGuid);

            if (metaObject.IsType<IDeviceObject>()) {
                IDeviceObject deviceObject = metaObject.To<IDeviceObject>();
                if (deviceObject != null && deviceObject.DeviceInfo.Categories.IsProfibusSlave()
                    && metaObject.GetRedundancyInfoFrom() == RedundancyInfoEnum.Redundant) {
                    lock (this) {
                        _guidProfibusSlave = ((IObject)deviceObject).MetaObject.ObjectGuid;
                        _addProfibusSlave = true;
                        _isPasting = CoDeSysDeviceHelper.IsPasting;
                    }
                }
            }

            // In no-UI mode the pending work is processed immediately instead of waiting for idle
            // or save.
            if (CoDeSysDeviceHelper.IsNoUI) {
                OnApplicationIdle(sender, e);
            }
        }

        /// <summary>
        /// Any modification of a Profibus master marks all of its sub-objects for an update on the
        /// next processing pass.
        /// </summary>
        private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e) {
            if (Devices.ProjectUpdate.ProjectUpdate.IsUpdating) {
                return;
            }

            var metaObject = e.ProjectHandle.ToStub(e.ObjectGuid);

            if (metaObject.IsType<IDeviceObject>()) {
                IDeviceObject deviceObject = metaObject.To<IDeviceObject>();
                if (deviceObject != null && deviceObject.DeviceInfo.Categories.IsProfibusMaster()) {
                    lock (this) {
                        _guidProfibusMaster = ((IObject)deviceObject).MetaObject.ObjectGuid;
                        _modfiedProfibusMaster = true;
                    }
                }
            }

            if (CoDeSysDeviceHelper.IsNoUI) {
                OnApplicationIdle(sender, e);
            }
        }

        private void OnApplicationIdle(object sender, EventArgs e) {
            ProcessPendingSlaveDataUpdates();
        }

        /// <summary>
        /// Saving triggers the same processing, so changes recorded before a save are applied
        /// before it completes.
        /// </summary>
        private void OnProjectSaving(object sender, ProjectSavingEventArgs e) {
            ProcessPendingSlaveDataUpdates();
        }

        /// <summary>
        /// Process Pedendat Slave updates.
        /// Either add a new slave or update after modified master
        /// </summary>
        private void ProcessPendingSlaveDataUpdates() {
            // get primary project
            IProject project = AP.Deps.Engine.Projects.PrimaryProject;

            // The unlocked check avoids taking the lock on every idle event. At most one kind of
            // work runs per call: a pending slave addition wins, and a pending master change waits
            // for the next call.
            if (_addProfibusSlave || _modfiedProfibusMaster) {
                lock (this) {
                    if (_addProfibusSlave) {
                        _addProfibusSlave = false;
                        // The object may have been removed before processing, so it is updated
                        // only if it still exists in the primary project.
                        if (project is not null && AP.Deps.ObjectMgr.ExistsObject(project.Handle, _guidProfibusSlave)) {
                            UpdateProfibusSlaveData(_guidProfibusSlave, project.Handle);
                        }
                        _addProfibusSlave = false;
                        _isPasting = false;
                    }
                    else if (_modfiedProfibusMaster) {
                        _modfiedProfibusMaster = false;
                        // The flag was already cleared above, so a modification seen during a
                        // master rename is discarded, not retried.
                        if (!_isRenamingProfibusMaster) {
                            if (project is not null && AP.Deps.ObjectMgr.ExistsObject(project.Handle, _guidProfibusMaster)) {
                                IDeviceObject master = CoDeSysDeviceHelper.GetDevice(project.Handle, _guidProfibusMaster);
                                // Each sub-object is updated with the master Guid, so its target
                                // watchdog time comes from the master's baud rate.
                                foreach (Guid slave in ((IObject)master).MetaObject.SubObjectGuids) {
                                    UpdateProfibusSlaveData(slave, _guidProfibusMaster, project.Handle);
                                }
                            }
                        }
                        _modfiedProfibusMaster = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at the first rename operation whose object is a device in the Profibus
        /// master category; an empty operation set yields false.
        /// </summary>
        private static bool HasProfibusMasterRenameOperation(IMultiRefactoringOperation refactoringOperations) {
            foreach (IRefactoringOperation refactoringOperation in refactoringOperations) {
                if (refactoringOperation is IRefactoringRenameLanguageModelProvidingObjectOperation) {
                    IRefactoringRenameLanguageModelProvidingObjectOperation operation = refactoringOperation as IRefactoringRenameLanguageModelProvidingObjectOperation;
                    if (operation.MetaObjectStub.IsType<IDeviceObject>()) {
                        IDeviceObject deviceObject = operation.MetaObjectStub.To<IDeviceObject>();
                        if (deviceObject.DeviceInfo.Categories.IsProfibusMaster()) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion event methods
    }
}
