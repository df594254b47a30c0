/*
 * Checks project constraints for Profibus I/O totals, EtherCAT cycle times and slave counts,
 * modules in extension racks, and SNTP server addresses, and reports violations through
 * NotifyError. Each Verify method reads the CPU device, its connectors and their host parameters
 * through the object manager, compares parsed values against limits, and reports errors against
 * the offending object's guid. Event handlers for compilation, object changes, project creation or
 * switching, and layout switching route to GetVerifiableDevices. They call Verify on each device
 * that implements the interface for that event. OnAfterCompile runs VerifyAfterCompile first and
 * only then clears Context, which that pass reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using CodeBase;
using CodeBase.Messages;
using Evsatro.Devices.Verification;
using _3S.ElreVia.Utilities;
using Evsatro.Utilities;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Utilities.IecVar;
using Evsatro.Devices.ShapeControllers.Modules;
using Key;
using Evsatro.Devices.Products;
using CodeObject;
using _3S.ElreVia.DeviceEditor;
using System.Globalization;
using Customization = CodeBase.Customization;

namespace Evsatro.DiagramEditor
{
    public partial class ProjectConstraintsVerifier : IVerifier, ISystemInstanceRequiresInitialization
    {
        private abstract partial class ConstraintMessageBase : IMessage
        {
            #region Fields
            /// <summary>
            /// Source position of the message; set to -1 by the constructor that takes no position.
            /// </summary>
            private long _position;
            private short _length;
            private int _projectHandle;
            private Guid _objectId;
            private string _message;
            #endregion

            #region Constructors
            /// <summary>
            /// Builds a message with no source position, marking the position as -1.
            /// </summary>
            public ConstraintMessageBase(int projectHandle, Guid objectId, string message)
            {

                this._projectHandle = projectHandle;
                this._objectId = objectId;
                this._message = message;
                this._position = -1;
            }

            /// <summary>
            /// Builds a message with a position supplied by the caller, stored unchanged.
            /// </summary>
            public ConstraintMessageBase(int projectHandle, Guid objectId, string message, long position)
            {
                this._projectHandle = projectHandle;
                this._objectId = objectId;
                this._message = message;
                this._position = position;
            }
            #endregion

            #region Abstract Properties
            /// <summary>
            /// Each concrete message type decides its own severity.
            /// </summary>
            public abstract Severity Severity { get; }
            #endregion

            #region Properties
            public int ProjectHandle
            {
                get { return _projectHandle; }
            }
            #endregion
        }

        /// <summary>
        /// For each device whose identification matches NX5001, adds up the Profibus input and
        /// output sizes of the devices found under it. It compares the sums with the limits held in
        /// that device's connector, reporting an error per exceeded direction or an information
        /// message with usage percentages.
        /// </summary>
        private void VerifyProfibusIONumber(int projectHandle)
        {
            var deviceobjects = ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle);
            foreach (var DeviceObject in deviceobjects)
            {
                if (DeviceObject.DeviceIdentification.Id == NX5001.DeviceIdentificationId)
                {
                    // Connector 32 of the device holds the two host parameters that are read next
                    // as the input and output limits.
                    IConnector connector = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnector(((IDeviceObject)DeviceObject.MetaObject.Object), 32);
                    // If either limit parameter is missing, the method returns at once, so devices
                    // later in the list are not checked either.
                    if (!connector.HostParameterSet.Contains(2147487826L) ||
                        !connector.HostParameterSet.Contains(2147487825L))
                        return;

                    // The limits are stored as text and parsed with the invariant culture.
                    int MaxProfibusInput = Convert.ToInt32(((IDataElement)connector.HostParameterSet.GetParameter(2147487826L)).Value, CultureInfo.InvariantCulture);
                    int MaxProfibusOutput = Convert.ToInt32(((IDataElement)connector.HostParameterSet.GetParameter(2147487825L)).Value, CultureInfo.InvariantCulture);
                    int TotalIn = 0, TotalOut = 0;
                    // Every meta object returned for this device adds to the totals; the branch
                    // below only picks which connector to read.
                    var metaObjects = ProfibusHelper.RecursiveProfibusGet(DeviceObject.MetaObject);
                    foreach (IMetaObject parameterMetaObject in metaObjects)
                    {
                        // The parent device's categories decide which connector id holds the I/O
                        // parameters of this entry.
                        IDeviceObject parentDevice = ((IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(parameterMetaObject.ProjectHandle, parameterMetaObject.ParentObjectGuid).Object as IDeviceObject;
                        if (ProfibusHelper.IsProfibusMaster(parentDevice.DeviceInfo.Categories))
                        {
                            // Under a Profibus master the parameters come from connector 33;
                            // otherwise connector 36 is used.
                            IConnector ProfibusConnector = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnector(parameterMetaObject.Object as IDeviceObject, 33);

                            IParameter ParameterIn = ProfibusConnector.HostParameterSet.GetParameter(0L);
                            IParameter ParameterOut = ProfibusConnector.HostParameterSet.GetParameter(65536L);

                            // The integer returned for parameter 0 is added to TotalIn, and the
                            // one for parameter 65536 to TotalOut.
                            TotalIn += ProfibusReflections.ParamUtil.UpdateProfibusIOParameter(ParameterIn, ProfibusConnector);
                            TotalOut += ProfibusReflections.ParamUtil.UpdateProfibusIOParameter(ParameterOut, ProfibusConnector);
                        }
                        else
                        {
                            IConnector ProfibusConnector = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnector(parameterMetaObject.Object as IDeviceObject, 36);

                            IParameter ParameterIn = ProfibusConnector.HostParameterSet.GetParameter(0L);
                            IParameter ParameterOut = ProfibusConnector.HostParameterSet.GetParameter(65536L);
                            
                            TotalIn += ProfibusReflections.ParamUtil.UpdateProfibusIOParameter(ParameterIn, ProfibusConnector);
                            TotalOut += ProfibusReflections.ParamUtil.UpdateProfibusIOParameter(ParameterOut, ProfibusConnector);
                        }
                    }


                    // Input and output are checked separately, so one device can get two errors in
                    // a single pass.
                    if (TotalIn > MaxProfibusInput)
                        NotifyError(DeviceObject.MetaObject.ObjectGuid, String.Format(CultureInfo.InvariantCulture,Evsatro.Resources.Strings.ProjectConstrainstsVerifier_ExceededInputPROFIBUSLimimt, DeviceObject.MetaObject.Name, TotalIn, MaxProfibusInput));

                    if (TotalOut > MaxProfibusOutput)
                        NotifyError(DeviceObject.MetaObject.ObjectGuid, String.Format(CultureInfo.InvariantCulture,Evsatro.Resources.Strings.ProjectConstrainstsVerifier_ExceededOutputPROFIBUSLimimt, DeviceObject.MetaObject.Name, TotalOut, MaxProfibusOutput));

                    // The information message is only produced when both totals are within their
                    // limits and at least one is above zero.
                    if (TotalIn <= MaxProfibusInput && TotalOut <= MaxProfibusOutput)
                    {
                        if (TotalIn > 0 || TotalOut > 0)
                        {
                            // Example: TotalIn 120 with a limit of 244 gives 49.18..., which the
                            // "0.#" format prints as "49.2".
                            double percentageIn = ((double)TotalIn / MaxProfibusInput) * 100;
                            double percentageOut = ((double)TotalOut / MaxProfibusOutput) * 100;
                            string message = string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.ProjectConstrainstsVerifier_ProfibusIOInfo, DeviceObject.MetaObject.Name, TotalIn, percentageIn.ToString("0.#",CultureInfo.InvariantCulture), TotalOut, percentageOut.ToString("0.#", CultureInfo.InvariantCulture));
                            // Usage is stored as an Information message in CompilationMessageStore
                            // rather than sent through NotifyError.
                            CompilationMessageStore.AddMessage(projectHandle, DeviceObject.MetaObject.ObjectGuid, _3S.ElreVia.Core.Messages.Severity.Information, message);
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// For each EtherCAT connector reachable from the stub, compares the master's distributed
        /// clock cycle with the interval of its bus cycle task. It reports an error when the cycle
        /// is shorter than the interval.
        /// </summary>
        private void VerifyEtherCAT_CiclycTimeOfClockDistributedValue(IMetaObjectStub referenceStub)
        {
            foreach (IMetaObjectStub connectorStub in EthercatHelper.GetEthercatConnectorsFrom(referenceStub))
            {
                IMetaObject master = EthercatHelper.GetEthercatMO((IConnector)connectorStub.To<IConnector2>(false));
                IConnector connector = ParameterHelper.GetConnector(master.Object as IDeviceObject, 64);
                IConnector2 connector2 = connector as IConnector2;
                // The bus cycle task information is updated before DriverInfo is read, so
                // BusCycleTaskGuid below reflects the current configuration.
                EthercatHelper.UpdateBusCycleTaskInformation(connector2);
                // Parameter 805326848 of connector 64 on the master is parsed as the distributed
                // clock cycle.
                int distributedClockCycle = Convert.ToInt32(((IDataElement)connector.HostParameterSet.GetParameter(805326848L)).Value, CultureInfo.InvariantCulture);
                IDriverInfo5 driverInfo = connector2.DriverInfo as IDriverInfo5;
                // A master with no bus cycle task ends the whole method, so later connectors are
                // not checked.
                if (driverInfo.BusCycleTaskGuid == Guid.Empty)
                    return;

                // The task is read from the primary project, not from the project of the reference
                // stub.
                ITaskObject task = ((IObjectManager)AP.Deps.ObjectMgr).GetMetaObjectStub(AP.PrimaryProject.Handle, driverInfo.BusCycleTaskGuid).To<ITaskObject>(false);
                double taskInterval = 0;
                // With unit "ms" the cycle is divided by 1000 in integer arithmetic, and the
                // interval keeps only its digits. Example: cycle 4000 and interval "10" give 4 <
                // 10, an error; a cycle of 2500 becomes 2.
                if (task.IntervalUnit.Equals("ms", StringComparison.OrdinalIgnoreCase))
                {
                    distributedClockCycle /= 1000;
                    // Splitting on every non-digit and joining the pieces drops all other
                    // characters, so "T#10ms" yields 10 and "1.5" yields 15.
                    taskInterval = Convert.ToInt32(string.Join(string.Empty, Regex.Split(task.Interval, "[^\\d]")), CultureInfo.InvariantCulture);
                }
                else if (string.IsNullOrEmpty(task.IntervalUnit))
                {
                    // With no unit the interval text is parsed by CommonCode.ParseInterval and the
                    // cycle is not scaled.
                    taskInterval = CommonCode.ParseInterval(task.Interval);
                }
                else
                {
                    // Any other unit keeps the cycle unchanged and strips the interval to its
                    // digits as in the "ms" case.
                    taskInterval = Convert.ToInt32(string.Join(string.Empty, Regex.Split(task.Interval, "[^\\d]")), CultureInfo.InvariantCulture);
                }

                if (distributedClockCycle < taskInterval)
                    NotifyError(master.ObjectGuid, String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.ProjectConstrainstsVerifier_CycleTimeEthercatError, task.Name));
            }
        }

        /// <summary>
        /// Reports an error on a CPU Ethernet connector that has a device of identification type 64
        /// among its children together with any other device.
        /// </summary>
        private void VerifyMoreDevicesWithEtherCat(int projectHandle)
        {
            foreach (IExplicitConnector connector in EthernetHelper.EthernetConnectors(CoDeSysDeviceHelper.GetCpuDevice(projectHandle)))
            {
                foreach (Guid subObject in ((IObject)connector).MetaObject.SubObjectGuids)
                {
                    IDeviceObject device = ((IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(projectHandle, subObject).Object as IDeviceObject;
                    // The count is taken over all children of the connector, so one type-64 child
                    // plus any sibling triggers the error, and each type-64 child reports it
                    // again.
                    if (device.DeviceIdentification.Type == 64 && ((IObject)connector).MetaObject.SubObjectGuids.Length > 1)
                        NotifyError(((IObject)connector).MetaObject.ObjectGuid, String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.ProjectConstraintsVerifier_EthercatAndMoreDevices));
                }
            }
        }

        /// <summary>
        /// Verifica que los ciclos de los buses ethercat no sean mayores que tiempo de ciclo de los esclavos .
        /// </summary>
        private void VerifyCycleTimeInSlaveEthercat(int projectHandle)
        {
            // Holds the children of each EtherCAT master followed by their own children;
            // duplicates are not removed.
            List<Guid> devicesList = new List<Guid>();
            foreach (var connector in EthernetHelper.EthernetConnectors(CoDeSysDeviceHelper.GetCpuDevice(projectHandle)))
            {
                // Connectors that have no EtherCAT master return null and are skipped.
                IMetaObject master = EthercatHelper.GetEthercatMO(connector);
                if (master != null)
                {
                    foreach (var subObject in master.SubObjectGuids)
                    {
                        // Grandchildren are read from the primary project, while the later lookup
                        // uses projectHandle.
                        foreach (var item in ((IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(((IEngine)AP.Deps.Engine).Projects.PrimaryProject.Handle, subObject).SubObjectGuids)
                        {
                            devicesList.Add(item);
                        }
                        devicesList.Add(subObject);
                    }
                }
            }
            foreach (var item in devicesList)
            {
                // Entries that are not device objects are skipped by the null check below.
                var device = ((IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(projectHandle, item); ;
                var dev = device.Object as IDeviceObject;
                if (dev != null)
                {
                    foreach (var connec in dev.Connectors)
                    {
                        
                        // Only connectors that hold both parameters are checked; other connectors
                        // of the device pass.
                        if (connec.HostParameterSet.Contains(805306368L) &&
                            connec.HostParameterSet.Contains(1610764288L))
                        {
                            // If any of these three parameters reads "0" or "FALSE", the cycle
                            // check is skipped.
                            List<IParameter> masterParam = new List<IParameter>();
                            masterParam.Add(connec.HostParameterSet.GetParameter(805306368L));
                            masterParam.Add(connec.HostParameterSet.GetParameter(1610678272L));
                            masterParam.Add(connec.HostParameterSet.GetParameter(1610809344L));
                            bool skipVerification = false;
                            foreach (var value in masterParam)
                            {
                                // Upper-casing with the invariant culture makes "false", "False"
                                // and "FALSE" all match.
                                switch (((IDataElement)value).Value.ToUpperInvariant())
                                {
                                    case "0":
                                    case "FALSE":
                                    skipVerification = true;
                                        break;
                                    default:
                                        break;
                                }

                                if (skipVerification)
                                    break;
                            }
                            // This break leaves the connector loop, so the remaining connectors of
                            // this device are not checked and the next device in the list is
                            // processed.
                            if (skipVerification)
                                break;
                            // Both values are parsed as integers with the invariant culture;
                            // non-numeric text makes Convert throw.
                            IParameter master_BusCycleClock = connec.HostParameterSet.GetParameter(1610633216L);
                            IParameter master_DistributedCycleTime = connec.HostParameterSet.GetParameter(1610764288L);
                            int masterBusCycleClockValue = System.Convert.ToInt32(((IDataElement)master_BusCycleClock).Value, CultureInfo.InvariantCulture);
                            int masterDistributedCycleTime = System.Convert.ToInt32(((IDataElement)master_DistributedCycleTime).Value, CultureInfo.InvariantCulture);
                            // A zero in either value skips the check, which also keeps the modulo
                            // below from dividing by zero.
                            if (!masterBusCycleClockValue.Equals(0) && !masterDistributedCycleTime.Equals(0))
                            {
                                // Example: distributed 4000 and bus 1000 pass; distributed 3500
                                // and bus 1000 leave 500 > 1, an error; bus 2000 and distributed
                                // 1000 fail because bus is larger and distributed is not 1. A
                                // remainder of exactly 1 is tolerated.
                                if ((masterDistributedCycleTime % masterBusCycleClockValue) > 1 || (masterBusCycleClockValue > masterDistributedCycleTime && masterDistributedCycleTime != 1) || masterDistributedCycleTime == 0)
                                {
                                    NotifyError(device.ObjectGuid, String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.ProjectConstraintsVerifier_VerifyCycleTimeEthCATSlave, masterDistributedCycleTime.ToString(CultureInfo.InvariantCulture), masterBusCycleClockValue.ToString(CultureInfo.InvariantCulture)));
                                }
                            }
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Verify general constraints on Ethercat MasterSlaves
        /// </summary>
        private int VerifyNumberOfEthercatMasterSlaves(int projectHandle)
        {
            // Counts EtherCAT slaves across all CPU Ethernet connectors, reports an error for each
            // type-64 child whose slaves exceed its adapter limit, and returns the total.
            IDeviceObject Cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            var count = 0;
            foreach (var connector in EthernetHelper.EthernetConnectors(Cpu))
            {
                // Connector and child objects are read from the primary project, not from
                // projectHandle.
                var MO = ((IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(((IEngine)AP.Deps.Engine).Projects.PrimaryProject.Handle, connector.MetaObject.ObjectGuid);
                foreach (var device in MO.SubObjectGuids)
                {
                    var child = ((IObjectManager)AP.Deps.ObjectMgr).GetObjectToRead(((IEngine)AP.Deps.Engine).Projects.PrimaryProject.Handle, device);
                    int deviceIdentificationType = ((IDeviceObject)child.Object).DeviceIdentification.Type;
                    // Only children of identification type 64 are counted, and that same value is
                    // used as the connector id.
                    if (deviceIdentificationType == 64) 
                    {
                        var connectorObj = ParameterHelper.GetConnector(((IDeviceObject)child.Object), deviceIdentificationType);
                        // When the connector has no adapters, the limit stays 0, so any slave at
                        // all is reported as too many.
                        int maxDevices = 0;
                        if (connectorObj.Adapters.Count > 0)
                        {
                            maxDevices = ((IVarAdapter)connectorObj.Adapters[0]).MaxDevices;
                        }

                        // Slaves are counted from the first device parent of the child.
                        int nextoSlavesCount = EthercatHelper.GetNumberOfSlaves(EthercatHelper.GetFirstDeviceParent(child.ObjectGuid));

                        if (nextoSlavesCount > maxDevices)
                            NotifyError(child.ObjectGuid, String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.ProjectConstrainstsVerifier_LimitsSlavesExceeded, maxDevices.ToString(CultureInfo.InvariantCulture)));

                        // The count is added even when the limit was exceeded, so the return value
                        // is the real total.
                        count += nextoSlavesCount;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Reports every module in a rack numbered above 0 that is neither a bus expansion nor in a
        /// category accepted for rack extensions.
        /// </summary>
        private void VerifyModulesInIncorrectRack(int projectHandle)
        {
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            DeviceDataBase deviceDataBase = null;
            // Returns silently when there is no CPU or it has no configuration entry;
            // short-circuiting means FindDevice only runs on a non-null CPU.
            if (null == cpuDevice || null == (deviceDataBase = Configuration.FindDevice(((IObject)cpuDevice).MetaObject)))
                return;
            Configuration configuration = deviceDataBase.Configuration;

            foreach (Product product in ProductHelper.GetProducts(projectHandle, ProductOptions.AllModulesNoFilter))
            {
                Rack rack = product as Rack;
                // Rack 0 is skipped, so modules there are never checked here.
                if (rack != null && rack.RackNumber > 0)
                {
                    foreach (Module module in rack.Modules)
                    {
                        ModuleDataBase deviceData = configuration.GetDevice(module.ObjectGuid) as ModuleDataBase;

                        // Only the first category of the device is compared with
                        // _acceptedCategoriesRacksExtensions. The error is reported with
                        // Guid.Empty and the device name as its format argument.
                        if (!DeviceCategories.HasCategory(_acceptedCategoriesRacksExtensions, deviceData.DeviceObject.DeviceInfo.Categories[0])
                            && !(deviceData is IBusExpansion))
                            NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_ModuleInTheIncorrectRack, deviceData.DeviceName);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the two SNTP server addresses when SNTP is enabled. It validates both addresses
        /// and reports them if they are equal, then compares each with the IP parameters of every
        /// enabled CPU Ethernet connector.
        /// </summary>
        private void VerifyIpsSNTP(IMetaObjectStub appStub)
        {

            IDeviceObject cpuDevice = AP.NextoSystem.GetCpuDeviceFrom(appStub).To<IDeviceObject>(false);
            CodeBase.Objects.DeviceEditor deviceEditor = new CodeBase.Objects.DeviceEditor(((IObject)cpuDevice).MetaObject);

            // The connector id comes from GetNextoCpuConnectorFrom for this application; all three
            // elements share parameter 2147484929 and differ by name.
            int connectorID = AP.Deps.GetNextoCpuConnectorFrom.Execute(appStub).ConnectorId;
            IDataElement ipAddressFirstServer = deviceEditor.GetDataElement(connectorID, 2147484929L, "IP_ADD_OF_FIRST_SNTP_SERVER", false);
            IDataElement ipAddressSecondServer = deviceEditor.GetDataElement(connectorID, 2147484929L, "IP_ADD_OF_SECOND_SNTP_SERVER", false);
            IDataElement syntpServiceEnableDisable = deviceEditor.GetDataElement(connectorID, 2147484929L, "SNTP_SERVICE_ENABLE_DISABLE", false);
            // An absent element or a value of "0" disables SNTP and skips every check; only this
            // element is null-checked.
            if (syntpServiceEnableDisable == null || syntpServiceEnableDisable.Value == "0")
                return;

            // The verifier and the CPU guid are passed so invalid addresses are reported against
            // the CPU.
            EthernetHelper.CheckValidIPAddress(ipAddressFirstServer.Value, ipAddressFirstServer.VisibleName, this, ((IObject)cpuDevice).MetaObject.ObjectGuid);
            EthernetHelper.CheckValidIPAddress(ipAddressSecondServer.Value, ipAddressSecondServer.VisibleName, this, ((IObject)cpuDevice).MetaObject.ObjectGuid);

            // The two servers are compared as text, case-insensitively.
            if (string.Equals(ipAddressFirstServer.Value, ipAddressSecondServer.Value, StringComparison.OrdinalIgnoreCase))
                NotifyError(((IObject)cpuDevice).MetaObject.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_SameSNTPIpAddress, ipAddressFirstServer.VisibleName, ipAddressSecondServer.VisibleName);

            // Only enabled connectors are compared with the servers.
            IEnumerable<IExplicitConnector> connectors = EthernetHelper.EthernetConnectors(cpuDevice).Where(EthernetHelper.IsEnabled);


            // A redundant configuration changes the label of parameter 1 and adds the checks on
            // parameters 4 and 5.
            bool activeLan = AP.Deps.RedundancyHelper.IsRedundantFrom(appStub);
            string message = activeLan ? Customization.Oem.GetString("Ethernet_IPActive") : Customization.Oem.GetString("Ethernet_IP");

            foreach (IExplicitConnector connector in connectors)
            {
                // Parameter 1 of each connector is compared with each server.
                VerifySntpIPConflict(cpuDevice, connector, ipAddressFirstServer, 1L, message);
                VerifySntpIPConflict(cpuDevice, connector, ipAddressSecondServer, 1L, message);

                if (activeLan)
                {
                    // Parameters 4 and 5 are compared with each server under the Ethernet_IPA and
                    // Ethernet_IPB labels.
                    VerifySntpIPConflict(cpuDevice, connector, ipAddressFirstServer, 4L, Customization.Oem.GetString("Ethernet_IPA"));
                    VerifySntpIPConflict(cpuDevice, connector, ipAddressSecondServer, 4L, Customization.Oem.GetString("Ethernet_IPA"));

                    VerifySntpIPConflict(cpuDevice, connector, ipAddressFirstServer, 5L, Customization.Oem.GetString("Ethernet_IPB"));
                    VerifySntpIPConflict(cpuDevice, connector, ipAddressSecondServer, 5L, Customization.Oem.GetString("Ethernet_IPB"));
                }
            }

        }

        /// <summary>
        /// Reads the given parameter from the connector and reports an error naming the server, the
        /// field label and the interface when its value equals the SNTP address, ignoring case.
        /// </summary>
        private void VerifySntpIPConflict(IDeviceObject cpuDevice, IExplicitConnector connector, IDataElement sntp, long parameter, string field)
        {
            IParameter8 param = ParameterHelper.GetConnectorParameter(parameter, connector);
            if (string.Equals(sntp.Value, ((IDataElement)param).Value, StringComparison.OrdinalIgnoreCase))
            {
                string interfaceName = ((IConnector)connector).VisibleInterfaceName;
                NotifyError(((IObject)cpuDevice).MetaObject.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_SameSNTPandNetIpAddress, sntp.VisibleName, field, interfaceName);
            }
        }

		/// <summary>
		/// Runs VerifyAfterCompile on the primary project through HandleCompileEvent and then
		/// clears Context, which that pass reads.
		/// </summary>
		private void OnAfterCompile(object sender, CompileEventArgs e)
		{
            HandleCompileEvent(AP.PrimaryProject, VerifyAfterCompile);
            Context = null;
        }


        /// <summary>
        /// Runs the registered project verifiers and the redundancy license check. When an
        /// application is active, it then runs device verifications, the IEC variable overlap check
        /// and the redundancy checks, and finally resets _redundancyError.
        /// </summary>
        private void VerifyAfterCompile(IProject project)
        {
            foreach (var verifier in projectVerifiers)
                verifier.VerifyAfterCompile(this);

            // Bus redundancy without the license feature is reported with the license name.
            if (CheckingRedundancyBus() && !AP.Deps.LicenseFeatures.IsBusRedundancyAllowed())
            {
                NotifyError(Guid.Empty, String.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.ProjectConstraintsVerifier_RedundancyNotAllowedForBasicLicense, Key.SoftwareInformation.Instance.License.ProductCode.LicenseName));
            }

            // The device and overlap checks need a project with an active application; otherwise
            // only the steps above run.
            if (project != null && project.ActiveApplication != Guid.Empty)
            {
                foreach (IVerifiableOnCompilation device in GetVerifiableDevices(project.Handle, typeof(IVerifiableOnCompilation)))
                    device.Verify(this, true);

                // Context.ApplicationStub is read here, so Context must still be set;
                // OnAfterCompile clears it only after this method returns.
                VerifyIecVariableOverlapping(Context.ApplicationStub.ObjectGuid);
                // GetAllRedundacyNetworks runs before VerifyRedundancyLinkDevice.
                GetAllRedundacyNetworks();
                VerifyRedundancyLinkDevice();
            }

            // The flag is reset after every pass, so each compilation starts without a redundancy
            // error.
            _redundancyError = false;
            // Forces a garbage collection after each verification pass.
            GC.Collect();
        }

        /// <summary>
        /// Runs the common-event validation only when a UI is present, then updates the serial
        /// configuration for the new object in every case.
        /// </summary>
        private void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            if (!CoDeSysDeviceHelper.IsNoUI)
            {
                // If the front editor is not a DiagramEditorWrapper, this is null and the
                // validation runs with no configuration.
                var diagramEditor = ((IEngine)AP.Deps.Engine).Frame.EditorViewInFront as DiagramEditorWrapper;
                CommonEventsValidation(diagramEditor, new CommonObjectEventArgs(CommonEventType.Added, e.ProjectHandle, e.ObjectGuid));
            }

            UpdateSerialConfiguration(e.ProjectHandle, e.ObjectGuid);
        }

        /// <summary>
        /// Validates removals only when the engine has a frame.
        /// </summary>
        private void OnObjectRemoved(object sender, _3S.ElreVia.Core.Objects.ObjectRemovedEventArgs e)
        {
            if (((IEngine)AP.Deps.Engine).Frame != null)
            {
                var diagramEditor = ((IEngine)AP.Deps.Engine).Frame.EditorViewInFront as DiagramEditorWrapper;
                CommonEventsValidation(diagramEditor, new CommonObjectEventArgs(CommonEventType.Removed, e.MetaObject));
            }
        }

        /// <summary>
        /// Skipped while CoDeSysDeviceHelper.IsUpdateDevice is set; the null-conditional allows a
        /// missing frame.
        /// </summary>
        private void OnDeviceUpdated(object sender, _3S.ElreVia.DeviceObject.DeviceEventArgs e)
        {
            if (!CoDeSysDeviceHelper.IsUpdateDevice)
            {
                var diagramEditor = ((IEngine)AP.Deps.Engine).Frame?.EditorViewInFront as DiagramEditorWrapper;
                CommonEventsValidation(diagramEditor, new CommonObjectEventArgs(CommonEventType.Updated, e.ProjectHandle, e.ObjectGuid, e.DeviceIdentification));
            }
        }

        /// <summary>
        /// Events not raised by CoDeSys devices carry the editor as sender; any other sender
        /// becomes null.
        /// </summary>
        private void OnNonCoDeSysDeviceEvents(object sender, CommonObjectEventArgs e)
        {
            CommonEventsValidation(sender as DiagramEditorWrapper, e);
        }


        /// <summary>
        /// Calls Verify with the event on each device implementing IVerifiableOnCommonEvents, using
        /// the editor's configuration when an editor is given and null otherwise.
        /// </summary>
        private void CommonEventsValidation(DiagramEditorWrapper diagramEditor, CommonObjectEventArgs e)
        {
            foreach (IVerifiableOnCommonEvents device in GetVerifiableDevices(e.ProjectHandle, typeof(IVerifiableOnCommonEvents), diagramEditor != null ? diagramEditor.Configuration : null))
                device.Verify(this, e);
        }

        private void OnProjectCreated(object sender, ProjectCreatedEventArgs e)
        {
            // A new project is validated with loaded set to false.
            ProjectInitValidation(e.ProjectHandle, false);
        }

        /// <summary>
        /// A switch to an existing project validates it with loaded set to true; switching to no
        /// project does nothing.
        /// </summary>
        private void OnProjectSwitched(IProject oldProject, IProject newProject)
        {
            if (newProject != null)
                ProjectInitValidation(newProject.Handle, true);
        }

        /// <summary>
        /// Calls Verify on each device implementing IVerifiableOnProjectInit, passing the handle
        /// and the loaded flag.
        /// </summary>
        private void ProjectInitValidation(int projectHandle, bool loaded)
        {
            foreach (IVerifiableOnProjectInit device in GetVerifiableDevices(projectHandle, typeof(IVerifiableOnProjectInit)))
                device.Verify(this, projectHandle, loaded);
        }

        /// <summary>
        /// Runs layout-switch verification on the primary project. The sender is cast with as and
        /// then dereferenced, so it must be a DiagramEditorWrapper.
        /// </summary>
        private void OnSwitchingBetweenTargets(object sender, EventArgs e)
        {
            IProject project = ((IEngine)AP.Deps.Engine).Projects.PrimaryProject;
            if (project == null)
                return;

            foreach (IVerifiableOnLayoutSwitch device in GetVerifiableDevices(project.Handle, typeof(IVerifiableOnLayoutSwitch), (sender as DiagramEditorWrapper).Configuration))
                device.Verify(this, sender as IEditorView);
        }

        /// <summary>
        /// Returns false for exactly "Profinet" when NotVerifyIfRedundantPlcHasProfinet is set.
        /// Otherwise it returns whether any devices exist: ("Profinet", 3) with the option off
        /// gives true, and with 0 devices gives false.
        /// </summary>
        internal static bool IsProDeviceVaribleTreeCheckerActive(string protocolName, int deviceCount)
        {
            if (protocolName == "Profinet" &&
                ConfigurationOptions.NotVerifyIfRedundantPlcHasProfinet.Value)
                return false;
            return deviceCount > 0;
        }

        /// <summary>
        /// Verifica que no haya dispositivos ethercat en interfaces ethernet con NIC teaming
        /// </summary>
        private void VerifyExistsEthecatAndNICTeaming(int projectHandle)
        {
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            // The check only applies when EthernetSelector.IsVersion0 is true for the CPU.
            if (!EthernetSelector.IsVersion0(cpuDevice))
                return;

            foreach (IExplicitConnector endConnector in EthernetHelper.EthernetConnectors(cpuDevice))
            {
                // Connectors without parameter 6 are skipped.
                IParameter8 parameterValue = ParameterHelper.GetConnectorParameter(6L, endConnector);
                if (parameterValue is null)
                    continue;

                // bool.Parse accepts "True" or "false" in any case; any other text throws
                // FormatException.
                bool nicTeaming = bool.Parse(((IDataElement)parameterValue).Value);
                // An error is reported only when the connector both has an EtherCAT device and has
                // parameter 6 set to true.
                if (EthercatHelper.VerifyEthercatExistsInConnector(((IObject)endConnector).MetaObject) && nicTeaming)
                    NotifyError(((IObject)endConnector).MetaObject.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_EtherCATInvalidEthernetInterface);
            }
        }

        /// <summary>
        /// Copies the variables into an array, so the returned sequence is enumerated once at call
        /// time.
        /// </summary>
        internal static IEnumerable<IecVariableRef> GetAllIecVariablesArray(IIecVariableReferenceble referenceble)
        {
            return referenceble.GetAllIecVariables().ToArray();
        }
    }
}
