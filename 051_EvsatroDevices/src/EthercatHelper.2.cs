using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.Controls;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using CodeObject;
using _3S.ElreVia.Core.Components;
using CodeBus.Ethercat;
using CodeBus.Ethercat.EthercatMaster;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.Nextonet.NextoCPU;
using Evsatro.Devices.DeviceData;
using Evsatro.Utilities.Log;
using EthercatProperty = CodeBus.Ethercat.EthercatProperty;
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices
{
    /// <summary>
    /// Provides a set of helper methods to the the ethercat module and its subclasses (ethercat slaves ).
    /// </summary>
    public static class EthercatHelper
    {
        /// <summary>
        /// Old Ethercat master version which includes the additional params Cycle Time and  Use Global State Machine.
        /// </summary>
        public static readonly Version OldEthercatMasterVersion = new Version("3.5.3.5");

        /// <summary>
        /// First version of the ethercat master native.
        /// </summary>
        public static readonly Version FirstEthCatNativeVersion = new Version("4.2.0.0");

        /// <summary>
        /// ID of the ethernet terminal and ethernet master (ethercat adapter)
        /// </summary>
        public const string EthercatMasterId = "0000 0001";

        /// <summary>
        /// ID of the ethernet master and SoftMotion (ethercat adapter)
        /// </summary>
        public const string EthercatMasterSoftMotionId = "0000 1002";

        /// <summary>
        /// Module type to be used while searching a Nexto -/- Ethercat connector.
        /// </summary>
        public const int ChildConnectorModuleType = 0x101;

        /// <summary>
        /// Name of the connector interface for ethercat
        /// </summary>
        public const string ConnectorInterfaceMaster = "Common.Ethercat";

        /// <summary>
        /// Device type of an ethercat master.
        /// </summary>
        private const int EthercatMasterDeviceType = 64;

        /// <summary>
        /// Device type of an ethercat slave.
        /// </summary>
        private const int EthercatSlaveDeviceType = 65;

        /// <summary>
        /// Checks if the <see cref="IMetaObjectStub"/> is an Ethercat master.
        /// </summary>
        /// <param name="objectStub">Device to be tested.</param>
        /// <returns>If the device is an ethernet master.</returns> 
        public static bool IsVeltebexEthercatMaster(IMetaObjectStub objectStub)
        {
            // Requires both the master device check and a "Nexto.ETH" interface connector of
            // module type 0x101 on the device.
            return IsEthercatMaster(objectStub) && ParameterHelper.IsInterfaceConnector(objectStub.To<IDeviceObject>(false), ChildConnectorModuleType, "Nexto.ETH");
        }

        /// <summary>
        /// Checks if the <see cref="IDeviceDescription"/> is an Ethercat master.
        /// </summary>
        /// <param name="devDesc">Device to be tested.</param>
        /// <returns>If the device is an ethernet master.</returns> 
        public static bool IsVeltebexEthercatMaster(IDeviceDescription devDesc)
        {
            // This overload checks only that a connector named "Nexto.ETH" exists in the
            // description.
            return IsEthercatMaster(devDesc.DeviceIdentification) && devDesc.Connectors.GetConnector("Nexto.ETH", null) != null;
        }

        /// <summary>
        /// Checks if the specified <see cref="DeviceIdentification"/> matches to an ethernet master.
        /// </summary>
        /// <param name="devIdent">The device identification object to be tested.</param>
        /// <returns>If the ident is an ethernet master.</returns>
        public static bool IsEthercatMaster(IDeviceIdentification devIdent)
        {
            // Matches device type 64 with ID "0000 0001" only. A SoftMotion master (ID "0000
            // 1002") fails this check.
            return Devicer.IsDevice(devIdent, EthercatMasterDeviceType, EthercatMasterId);
        }

        /// <summary>
        /// Checks if the specified <see cref="IMetaObjectStub"/> matches to an ethernet master.
        /// </summary>
        /// <param name="stub">The device stub to be tested.</param>
        /// <returns>If the stub is an ethernet master.</returns>
        public static bool IsEthercatMaster(IMetaObjectStub stub)
        {
            return Devicer.IsDevice(stub, EthercatMasterDeviceType, EthercatMasterId);
        }

        /// <summary>
        /// Checks if the specified <see cref="IMetaObjectStub"/> matches to an ethernet master and SoftMotion.
        /// </summary>
        /// <param name="stub">The device stub to be tested.</param>
        /// <returns>If the stub is an ethernet master.</returns>
        public static bool IsEthercatMasterSoftMotion(IMetaObjectStub stub)
        {
            return Devicer.IsDevice(stub, EthercatMasterDeviceType, EthercatMasterSoftMotionId);
        }


        /// <summary>
        /// Get all the connectorsEthercat that's within the project.
        /// </summary>
        /// <param name="referenceStub">One device of the project.</param>
        /// <returns>A list of connectors.</returns>
        public static IEnumerable<IMetaObjectStub> GetEthercatConnectorsFrom(IMetaObjectStub referenceStub)
        {
            // Only Ethernet connectors of the CPU reached from referenceStub are considered. A
            // connector qualifies when any direct child is an EtherCAT master.
            return EthernetHelper.GetEthernetConnectors(NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub)).Where(
                 ethStub => ethStub.GetChildren().Any(CodeBus.Ethercat.EthercatMaster.DeviceLook.IsDevice));
        }

        /// <summary>
        /// Checks if the device has an ethercat master.
        /// </summary>
        /// <param name="referenceStub">One device of the project.</param>
        /// <returns>If an ethernet connector of the CPU holds an ethercat master.</returns>
        public static bool HasEthercatMaster(IMetaObjectStub referenceStub)
        {
            return EthernetHelper.GetEthernetConnectors(NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub))
                   .Where((ethStub) => ethStub.GetChildren().Any(CodeBus.Ethercat.EthercatMaster.DeviceLook.IsDevice)).Any();
        }

        /// <summary>
        /// Recursive function that get the slave devices of a master
        /// </summary>
        /// <param name="deviceMaster"> The master parent device </param>
        /// <returns> All the Slave devices of the Master deviceParent </returns>
        public static List<IMetaObjectStub> GetAllSlaveDevices(IMetaObject deviceMaster)
        {
            // Only children of device type 65 are collected, and recursion descends only below
            // those slaves. A non-slave child and everything under it are skipped. The order is
            // depth-first: each slave comes before its own descendants.
            List<IMetaObjectStub> slaveDevices = new List<IMetaObjectStub>();
            foreach (Guid obj in deviceMaster.SubObjectGuids)
            {
                // Children that cannot be read are skipped.
                IMetaObject metaObjectDevice = AP.ObjectMgr.GetObjectToRead(AP.Engine.Projects.PrimaryProject.Handle, obj);
                if (metaObjectDevice != null)
                {
                    IDeviceIdentification deviceIdentification = null;
                    // If more than one property is a device property, the last one decides the
                    // identification.
                    foreach (IObjectProperty objProperty in metaObjectDevice.Properties  )
                    {
                        IDeviceProperty devProperty = objProperty as IDeviceProperty;
                        if (devProperty != null)
                        {
                            deviceIdentification = devProperty.DeviceIdentification;
                        }
                    }
                    if ((deviceIdentification != null) && (deviceIdentification.Type == EthercatSlaveDeviceType))
                    {
                        IMetaObjectStub slave = AP.ObjectMgr.GetMetaObjectStub(metaObjectDevice.ProjectHandle, metaObjectDevice.ObjectGuid);

                        slaveDevices.Add(slave);
                        if(metaObjectDevice.SubObjectGuids.Length > 0)
                        {
                            foreach(IMetaObjectStub slaveToAdd in GetAllSlaveDevices(metaObjectDevice))
                            {
                                slaveDevices.Add(slaveToAdd);
                            }
                        }
                    }
                }
            }

            return slaveDevices;
        }
        
        /// <summary>
        /// Recursive function that find the first device (parent) of a device
        /// </summary>
        /// <param name="deviceObj"> device In the project </param>
        /// <returns> the first device parent of deviceObj </returns>
        public static IMetaObject GetFirstDeviceParent(Guid deviceObj)
        {
            // Walks up while the parent is a device and returns the topmost device. The object
            // itself is returned when its parent is not a device.
            IMetaObject deviceParent = AP.ObjectMgr.GetObjectToRead(AP.Engine.Projects.PrimaryProject.Handle, deviceObj);
            if(CoDeSysDeviceHelper.GetDevice(deviceParent.ProjectHandle, deviceParent.ParentObjectGuid) != null)
            {
            return GetFirstDeviceParent(deviceParent.ParentObjectGuid);
            }
            return deviceParent;
        }

        /// <summary>
        /// Get The number of slaves in the master parent
        /// </summary>
        /// <param name="parent"> Parent of the Deviece (master) </param>
        /// <returns>number of the slaves </returns>
        public static int GetNumberOfSlaves(IMetaObject parent)
        {
            // Counts slaves on two levels only: direct children and their direct children. For
            // example, a master with 2 slaves, one of which holds 1 slave, gives 3.
            List<Guid> devicesGuidList = new List<Guid>(parent.SubObjectGuids);
            foreach (Guid guidSlave in parent.SubObjectGuids)
            {
                foreach (Guid guidDevice in AP.ObjectMgr.GetObjectToRead(AP.Engine.Projects.PrimaryProject.Handle, guidSlave).SubObjectGuids)
                {
                    devicesGuidList.Add(guidDevice);
                }
            }

            int numberOfSlaves = 0;
            foreach (Guid deviceGuid in devicesGuidList)
            {
                IDeviceObject deviceObj = AP.ObjectMgr.GetObjectToRead(AP.Engine.Projects.PrimaryProject.Handle, deviceGuid).Object as IDeviceObject;
                // Objects that are not device objects are not counted.
                if (deviceObj != null)
                {
                    if (deviceObj.DeviceIdentification.Type == EthercatSlaveDeviceType)
                    {
                        numberOfSlaves += 1;
                    }
                }
            }
            return numberOfSlaves;
        }
        
        /// <summary>
        /// Verify if there is a Ethercat Master in the connector children.
        /// </summary>
        /// <param name="metaObj">The meta object containing children connectorEthercat.</param>
        /// <returns>Boolean value regarding the existence of Ethercat in Connector children.</returns>
        public static bool VerifyEthercatExistsInConnector(IMetaObject metaObj)
        {
            IProject currentProject = AP.Engine.Projects.PrimaryProject;

            foreach (var node in metaObj.SubObjectGuids)
            {
                // Only direct children are checked, and only by device type 64, so the master ID
                // is not compared here.
                if ((AP.ObjectMgr.GetObjectToRead(AP.Engine.Projects.PrimaryProject.Handle, node).Object as IDeviceObject)?.DeviceIdentification.Type == EthercatMasterDeviceType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Verify if there is a Ethercat Master in the connector children.
        /// </summary>
        /// <param name="connectorStub">The connector stub containing children connectorEthercat.</param>
        /// <returns>Boolean value regarding the existence of Ethercat in Connector children.</returns>
        public static bool VerifyEthercatExistsInConnector(IMetaObjectStub connectorStub)
        {
            // Throws unless the stub is an explicit connector. Its device children are then
            // matched against the EtherCAT master look.
            StubContracts.RequireStubOfType<IExplicitConnector>(connectorStub, nameof(connectorStub));
            return connectorStub.GetChildren<IDeviceObject>().Any(CodeBus.Ethercat.EthercatMaster.DeviceLook.IsDevice);
        }


        /// <summary>
        /// Verify if there is a Ethercat Master in the connector children.
        /// </summary>
        /// <param name="connector">The connector containing children connectorEthercat.</param>
        /// <returns>Boolean value regarding the existence of Ethercat in Connector children.</returns>
        public static bool VerifyEthercatExistsInConnector(IExplicitConnector connector)
        {
            return VerifyEthercatExistsInConnector(connector.ToStub());
        }

        /// <summary>
        /// Update the BusCycleTaskGuid using BusCycleTask name
        /// </summary>
        /// <param name="etherCATConnector">The connectorEthercat to be updated</param>
        public static void UpdateBusCycleTaskInformation(IConnector2 etherCATConnector)
        {
            IDriverInfo5 driverInfo = etherCATConnector.DriverInfo as IDriverInfo5;

            // Only an IDriverInfo5 that names a bus cycle task is changed.
            if ((driverInfo != null) && (driverInfo.BusCycleTask != null))
            {
                if (driverInfo.BusCycleTaskGuid == Guid.Empty)
                {
                    // An empty GUID is first resolved from the task name. If that fails, the first
                    // user task in the project is used.
                    driverInfo.BusCycleTaskGuid = CoDeSysDeviceHelper.GetTaskGuidByName(driverInfo.BusCycleTask);

                    if (driverInfo.BusCycleTaskGuid == Guid.Empty)
                    {
                        driverInfo.BusCycleTaskGuid = CoDeSysDeviceHelper.GetFirstUserTaskInProject;
                    }
                }

                if (!driverInfo.BusCycleTaskGuid.Equals(Guid.Empty))
                {
                    // The task name takes precedence: the stored GUID is replaced with whatever
                    // the name resolves to now, unless no task has that name.
                    Guid currBusCycleGuid = CoDeSysDeviceHelper.GetTaskGuidByName(driverInfo.BusCycleTask);

                    driverInfo.BusCycleTaskGuid = currBusCycleGuid.Equals(Guid.Empty) ? driverInfo.BusCycleTaskGuid : currBusCycleGuid;

                    IMetaObjectStub metaObjectStub = AP.ObjectMgr.GetMetaObjectStub(AP.Engine.Projects.PrimaryProject.Handle, driverInfo.BusCycleTaskGuid);

                    // If the resulting task does not pass the document filter, the first user task
                    // in the project is used instead.
                    if (!CoDeSysDeviceHelper.DocumentFilterCallBack(null, metaObjectStub, null))
                    {
                        driverInfo.BusCycleTaskGuid = CoDeSysDeviceHelper.GetFirstUserTaskInProject;
                    }
                }
                else
                {
                    driverInfo.BusCycleTaskGuid = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Removes from the bus cycle combo box the items whose task is no longer valid.
        /// It reads the private field "_ObjectGuid" of the "_3S.CoDeSys.TaskConfig.TaskUsage" type.
        /// </summary>
        /// <param name="sender">Combo box object.</param>
        /// <param name="e">Event related data.</param>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the syntax correct of the name.")]
        public static void CBBusCycle_Enter(object sender, EventArgs e)
        {
            // The sender must be a ComboBox.
            ComboBox combobox = sender as ComboBox;
            int count = combobox.Items.Count;

            for (int i = 0; i < count; i++)
            {
                var item = combobox.Items[i];
                // Each item's type must have a non-public instance field named "_ObjectGuid" whose
                // text parses as a Guid.
                var busGuidString = item.GetType().GetField("_ObjectGuid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);

                // Remove the item from the combo because it does not have Guid reference anymore.
                Guid busGuid = new Guid(busGuidString.ToString());
                if ((busGuidString != null) && (busGuid != Guid.Empty))
                {
                    var itemMeta = AP.ObjectMgr.GetMetaObjectStub(AP.Engine.Projects.PrimaryProject.Handle, busGuid);
                    if (!CoDeSysDeviceHelper.DocumentFilterCallBack(null, itemMeta, null))
                    {
                        // After a removal, i and count are both decremented so the item that moved
                        // into slot i is still visited. For example, with items A, B, C, removing
                        // A at i = 0 gives i = -1 and count = 2, and the next pass checks B at
                        // index 0.
                        combobox.Items.RemoveAt(i);
                        --i;
                        --count;
                    }
                }
                else
                {
                    combobox.Items.RemoveAt(i);
                    --i;
                    --count;
                }
            }

            // When items remain and none is selected, the first one is selected.
            if ((count >= 1) && (combobox.SelectedItem == null))
            {
                combobox.SelectedItem = combobox.Items[0];
            }
        }
    }
}
