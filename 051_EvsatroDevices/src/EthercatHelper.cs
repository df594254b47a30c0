using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using CodeObject;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices
{
    /// <summary>
    /// This class provides helper facilities for ETHERCAT devices.
    /// </summary>
    public static class EthercatHelper
    {
        #region CONSTANTS

        /// <summary>
        /// The Ethercat Master CoDeSys Id
        /// </summary>
        public const string EthercatMasterId = "0000 0001";

        /// <summary>
        /// The Ethercat Master Soft Motion CoDeSys Id
        /// </summary>
        public const string EthercatMasterSoftMotionId = "0000 1002";

        /// <summary>
        /// The module type of the child connector in the Veltebex EtherCAT Device
        /// </summary>
        public const int ChildConnectorModuleType = 257;

        /// <summary>
        /// The master's interface conector
        /// </summary>
        public const string ConnectorInterfaceMaster = "Common.Ethercat";

        /// <summary>
        /// Version from Design-Time Library used by EtherCAT till 3.5.3.5
        /// </summary>
        public static readonly Version OldEthercatMasterVersion = new Version("3.5.3.5");

        /// <summary>
        /// Version from Design-Time Library used by EtherCAT from 4.2.1
        /// <remarks>Minor and revision here doesn't matter</remarks>
        /// </summary>
        public static readonly Version FirstEthCatNativeVersion = new Version("4.2.0.0");

        #endregion

        #region STATIC METHODS

        /// <summary>Determines whether this instance is veltebex ethercat master.</summary>
        /// <exception cref="System.NullReferenceException"> Thrown if objectStub is null</exception>
        public static bool IsVeltebexEthercatMaster(IMetaObjectStub objectStub)
        {
            // Only one way to identify the VELTEBEX MASTER: check the existence of the "Child Connector", as this exists only for EtherCAT Veltebex.
            return IsEthercatMaster(objectStub) && objectStub.To<IDeviceObject>().IsInterfaceConnector(ChildConnectorModuleType, "Nexto.ETH");
        }

        /// <summary>Determines whether this instance is EtherCAT Master - Veltebex.</summary>
        public static bool IsVeltebexEthercatMaster(IDeviceDescription devDesc)
        {
            // A description counts as the Veltebex master only if it has both the EtherCAT master
            // identification and a connector with the "Nexto.ETH" interface. A null devDesc
            // throws.
            return IsEthercatMaster(devDesc.DeviceIdentification) && devDesc.Connectors.GetConnector("Nexto.ETH") != null;
        }

        /// <summary>
        /// Determines whether [is ethercat master] [the specified device].
        /// </summary>
        /// <param name="devIdent"></param>
        /// <returns>
        ///   <c>true</c> if [is ethercat master] [the specified device ident]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEthercatMaster(IDeviceIdentification devIdent)
        {
            // Both the Master type and the EthercatMasterId must match. The soft motion master has
            // a different id, so it is rejected here.
            return Devicer.IsDevice(devIdent, (int)DeviceTypes.Master, EthercatMasterId);
        }

        /// <summary>Determines whether the given MO is a ethercat master.</summary>
        /// <exception cref="System.NullReferenceException"> Thrown if stub is null</exception>
        public static bool IsEthercatMaster(IMetaObjectStub stub)
        {
            return Devicer.IsDevice(stub, (int)DeviceTypes.Master, EthercatMasterId);
        }

        /// <summary>Determines whether the given MO is a ethercat master soft motion.</summary>
        public static bool IsEthercatMasterSoftMotion(IMetaObjectStub stub)
        {
            return Devicer.IsDevice(stub, (int)DeviceTypes.Master, EthercatMasterSoftMotionId);
        }

        /// <summary>
        /// Gets the ethercat connectors from.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetEthercatConnectorsFrom(IMetaObjectStub referenceStub)
        {
            // The filter below is deferred by LINQ, so each connector's children are checked each
            // time the result is enumerated, not here.
            IMetaObjectStub nexro = referenceStub.GetNextoCpuDeviceFrom();
            IEnumerable<IMetaObjectStub> ethStubs = nexro.GetEthernetConnectors();
            return ethStubs.Where(HasEthercatMasterChild);
        }

        /// <summary>
        /// Determines if any Ethernet interface of the CPU holding the given object has an EtherCAT Master among its children
        /// </summary>
        /// <param name="referenceStub">A metaobject stub from project</param>
        /// <returns>True if an Ethernet interface has an EtherCAT Master or EtherCAT Master Motion child.</returns>
        public static bool HasEthercatMaster(IMetaObjectStub referenceStub)
        {
            IMetaObjectStub nexro = AP.NextoSystem.GetCpuDeviceFrom(referenceStub);
            IEnumerable<IMetaObjectStub> ethStubs = nexro.GetEthernetConnectors();
            // A CPU with no Ethernet connectors gives false.
            return ethStubs.Any(HasEthercatMasterChild);
        }

        // Only direct children of the Ethernet connector are inspected, and either master kind counts.
        private static bool HasEthercatMasterChild(IMetaObjectStub ethStub)
        {
            return ethStub.GetChildren().Any(child => EthercatMaster.DeviceLook.IsDevice(child) || EthercatMasterMotion.DeviceLook.IsDevice(child));
        }

        /// <summary>Recursive method to retrieve all the devices in hierarchy from Master.</summary>
        public static List<IMetaObjectStub> GetAllSlaveDevices(IMetaObject deviceMaster)
        {
            // Depth-first and pre-order: each slave comes before its own descendants. For example,
            // a master with slave A (holding slave A1) and slave B gives [A, A1, B].
            var allSlaves = new List<IMetaObjectStub>();
            foreach (Guid guid in deviceMaster.SubObjectGuids)
            {
                // Children that cannot be read come back null and are skipped.
                IMetaObject childObj = AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, guid);
                if (childObj != null)
                {
                    IDeviceIdentification devIdentification = null;
                    // The loop does not stop at the first match, so if several device properties
                    // exist the last one wins.
                    foreach (IObjectProperty prop in childObj.Properties)
                    {
                        if (prop is IDeviceProperty deviceProperty)
                        {
                            devIdentification = deviceProperty.DeviceIdentification;
                        }
                    }
                    // Recursion continues only through slaves. A non-slave child and its whole
                    // subtree are left out.
                    if (devIdentification != null && devIdentification.Type == (int)DeviceTypes.Slave)
                    {
                        IMetaObjectStub slaveStub = AP.Deps.ObjectMgr.GetMetaObjectStub(childObj.ProjectHandle, childObj.ObjectGuid);
                        allSlaves.Add(slaveStub);
                        if (childObj.SubObjectGuids.Length > 0)
                        {
                            foreach (IMetaObjectStub moduleGuid in GetAllSlaveDevices(childObj))
                            {
                                allSlaves.Add(moduleGuid);
                            }
                        }
                    }
                }
            }
            return allSlaves;
        }

        /// <summary>Recursive method to retrieve the master device from any device in the hierarchy.</summary>
        public static IMetaObject GetFirstDeviceParent(Guid deviceObj)
        {
            // This climbs while the parent is still a device and returns the highest object whose
            // parent is not one. Recursion depth equals the number of device ancestors.
            IMetaObject obj = AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, deviceObj);
            if (CoDeSysDeviceHelper.GetDevice(obj.ProjectHandle, obj.ParentObjectGuid) != null)
            {
                return GetFirstDeviceParent(obj.ParentObjectGuid);
            }
            else
            {
                return obj;
            }
        }

        /// <summary>Gets the number of slaves.</summary>
        public static int GetNumberOfSlaves(IMetaObject parent)
        {
            // Only children and grandchildren are gathered, two levels in all. Deeper slaves are
            // not counted, unlike GetAllSlaveDevices.
            var allSubObjects = new List<Guid>(parent.SubObjectGuids);
            foreach (Guid subSubObj in parent.SubObjectGuids)
            {
                foreach (Guid guidSubObj in AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, subSubObj).SubObjectGuids)
                {
                    allSubObjects.Add(guidSubObj);
                }
            }
            int countSlaves = 0;
            foreach (Guid guidObj in allSubObjects)
            {
                // Objects that are not IDeviceObject are skipped. For example, 2 slaves each
                // holding 1 slave child give 4.
                IDeviceObject deviceObj = AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, guidObj).Object as IDeviceObject;
                if (deviceObj != null)
                {
                    if (deviceObj.DeviceIdentification.Type == (int)DeviceTypes.Slave)
                    {
                        countSlaves++;
                    }
                }
            }
            return countSlaves;
        }

        /// <summary>
        /// Verifies if an ethercat master exists in the connector.
        /// </summary>
        public static bool VerifyEthercatExistsInConnector(IMetaObject metaObj)
        {
            _ = AP.Deps.Engine.Projects.PrimaryProject;

            // Only direct children are checked, and any child of Master type returns true. The
            // identification id is not compared.
            foreach (Guid guidObj in metaObj.SubObjectGuids)
            {
                IDeviceObject deviceObj = AP.Deps.ObjectMgr.GetObjectToRead(AP.Deps.Engine.Projects.PrimaryProject.Handle, guidObj).Object as IDeviceObject;
                if (deviceObj != null && deviceObj.DeviceIdentification.Type == (int)DeviceTypes.Master)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Verifies if an ethercat master exists in the connector.
        /// </summary>
        public static bool VerifyEthercatExistsInConnector(IExplicitConnector connector)
        {
            var ethStub = Stubber.ToStub((IObject)connector);
            return VerifyEthercatExistsInConnector(ethStub);
        }

        /// <summary>
        /// Updates the bus cycle task manually.
        /// </summary>
        public static void UpdateBusCycleTaskInformation(IConnector2 etherCATConnector)
        {
            // Update the bus cycle task information manually.
            if (etherCATConnector.DriverInfo is IDriverInfo5 driverInfo5 && driverInfo5.BusCycleTask != null)
            {
                // With no guid stored yet, the guid is resolved from the task name. If no task has
                // that name, the first user task is used.
                if (driverInfo5.BusCycleTaskGuid == Guid.Empty)
                {
                    driverInfo5.BusCycleTaskGuid = CoDeSysDeviceHelper.GetTaskGuidByName(driverInfo5.BusCycleTask);
                    if (driverInfo5.BusCycleTaskGuid == Guid.Empty)
                    {
                        driverInfo5.BusCycleTaskGuid = CoDeSysDeviceHelper.GetFirstUserTaskInProject;
                    }
                }

                // If it is still empty, the project has nothing to assign, and the method stops
                // here.
                if (driverInfo5.BusCycleTaskGuid.Equals(Guid.Empty))
                {
                    driverInfo5.BusCycleTaskGuid = Guid.Empty;
                    return;
                }

                // The guid resolved from BusCycleTask's name replaces the stored one, unless no
                // task has that name.
                Guid taskGuidByName = CoDeSysDeviceHelper.GetTaskGuidByName(driverInfo5.BusCycleTask);
                driverInfo5.BusCycleTaskGuid = taskGuidByName.Equals(Guid.Empty) ? driverInfo5.BusCycleTaskGuid : taskGuidByName;

                IMetaObjectStub taskStub = AP.Deps.ObjectMgr.GetMetaObjectStub(AP.Deps.Engine.Projects.PrimaryProject.Handle, driverInfo5.BusCycleTaskGuid);

                // The task must pass the same filter that CBBusCycle_Enter applies to the combo
                // box. Otherwise the assignment falls back to the first user task.
                if (!CoDeSysDeviceHelper.DocumentFilterCallBack(null, taskStub, null))
                {
                    driverInfo5.BusCycleTaskGuid = CoDeSysDeviceHelper.GetFirstUserTaskInProject;
                }
            }
        }

        /// <summary>
        /// Add the tasks in ethercat configurations.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the syntax correct of the name.")]
        public static void CBBusCycle_Enter(object sender, EventArgs e)
        {
            // The sender must be the ComboBox. Any other sender leaves null and throws on the next
            // line.
            System.Windows.Forms.ComboBox comboBox = sender as System.Windows.Forms.ComboBox;
            int count = comboBox.Items.Count;
            for (int i = 0; i < count; i++)
            {
                object item = comboBox.Items[i];
                // Each item's task guid is read by reflection from the private instance field
                // _ObjectGuid on the item's runtime type.
                object objectGuid = item.GetType().GetField("_ObjectGuid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(item);
                Guid guId = new Guid(objectGuid.ToString());
                if (objectGuid == null || guId == Guid.Empty)
                {
                    // RemoveAt shifts later items down by one. Stepping i and count back makes the
                    // next pass check the item now at this index and keeps the bound in step.
                    comboBox.Items.RemoveAt(i);
                    i--;
                    count--;
                    continue;
                }

                IMetaObjectStub taskStub = AP.Deps.ObjectMgr.GetMetaObjectStub(AP.Deps.Engine.Projects.PrimaryProject.Handle, guId);
                // Tasks rejected by the filter are dropped, so the list offers only tasks that
                // UpdateBusCycleTaskInformation would keep.
                if (!CoDeSysDeviceHelper.DocumentFilterCallBack(null, taskStub, null))
                {
                    comboBox.Items.RemoveAt(i);
                    i--;
                    count--;
                }

            }
            // If nothing is selected, the first remaining task is selected. An emptied list leaves
            // the selection null.
            if (count >= 1 && comboBox.SelectedItem == null)
            {
                comboBox.SelectedItem = comboBox.Items[0];
            }
        }
        #endregion

        /// <summary>
        /// Verifies if an ethercat master is among the connector's children (the older copy's form,
        /// which the explicit-connector overload calls).
        /// </summary>
        public static bool VerifyEthercatExistsInConnector(IMetaObjectStub connectorStub)
        {
            return connectorStub.GetChildren().Any(EthercatMaster.DeviceLook.IsDevice);
        }

        /// <summary>Gets the EtherCAT master (or master motion) under the given Ethernet connector, or null when it holds none.</summary>
        public static IMetaObject GetEthercatMO(IConnector connector)
        {
            IMetaObject connectorObject = (connector as IObject)?.MetaObject;
            if (connectorObject == null)
            {
                return null;
            }
            IMetaObjectStub masterStub = AP.Deps.ObjectMgr.GetMetaObjectStub(connectorObject.ProjectHandle, connectorObject.ObjectGuid).GetChildren()
                .FirstOrDefault(child => EthercatMaster.DeviceLook.IsDevice(child) || EthercatMasterMotion.DeviceLook.IsDevice(child));
            return masterStub == null ? null : AP.Deps.ObjectMgr.GetObjectToRead(masterStub.ProjectHandle, masterStub.ObjectGuid);
        }
    }
}
