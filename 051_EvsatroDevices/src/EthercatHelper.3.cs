#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices
{
    /// <summary>
    /// Groups utilies for the management of CODESys configurations.
    /// </summary>
    public static class EthercatHelper
    {
        /// <summary>
        /// Device type codes from the device identification: 64 marks a master, 65 a slave.
        /// </summary>
        private const int DeviceTypeMaster = 64;
        private const int DeviceTypeSlave = 65;

        #region Slaves

        /// <summary>
        /// Gets the slaves of a device.
        /// </summary>
        /// <param name="deviceMaster">Master device object.</param>
        public static List<IMetaObjectStub> GetAllSlaveDevices(IMetaObject deviceMaster)
        {
            List<IMetaObjectStub> slaveDevices = new List<IMetaObjectStub>();

            foreach (Guid metaObjGuid in deviceMaster.SubObjectGuids)
            {
                IMetaObject mObj = (IMetaObject)SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, metaObjGuid);

                if (mObj != null)
                {
                    IDeviceIdentification devIdent = null;
                    // If several device properties exist, the last one wins.
                    foreach (IObjectProperty tmpProp in mObj.Properties)
                    {
                        if (tmpProp is IDeviceProperty)
                        {
                            devIdent = (tmpProp as IDeviceProperty).DeviceIdentification;
                        }
                    }


                    if (devIdent != null && devIdent.Type == DeviceTypeSlave)
                    {
                        IMetaObjectStub child = SystemInstances.ObjectMgr.GetMetaObjectStub(mObj.ProjectHandle, mObj.ObjectGuid);
                        slaveDevices.Add(child);
                        if (mObj.SubObjectGuids.Length > 0)
                        {
                            foreach (IMetaObjectStub mos in GetAllSlaveDevices(mObj))
                            {
                                slaveDevices.Add(mos);
                            }
                        }
                    }
                }
            }
            return slaveDevices;
        }
        #endregion Slaves

        #region MainDevice

        /// <summary>
        /// Gets the first device on the treeview that is not an EtherCAT device.
        /// </summary>
        /// <param name="deviceObj">EtherCAT or slave device guid.</param>
        public static IMetaObject GetFirstDeviceParent(Guid deviceObj)
        {
            IMetaObject ObjMetaObjectDevice = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, deviceObj);
            if (CoDeSysDeviceHelper.GetDevice(ObjMetaObjectDevice.ProjectHandle, ObjMetaObjectDevice.ParentObjectGuid) != null)
            {
                return GetFirstDeviceParent(ObjMetaObjectDevice.ParentObjectGuid);
            }
            else
            {
                return ObjMetaObjectDevice;
            }
        }
        #endregion MainDevice

        #region HotSwap

        /// <summary>
        /// Gets the number of slaves on the project.
        /// </summary>
        /// <param name="parent">The EtherCAT device object</param>
        /// <returns></returns>
        public static int GetNumberOfSlaves(IMetaObject parent)
        {
            List<Guid> slaveGuids = new List<Guid>(parent.SubObjectGuids);

            foreach (Guid tmpGuid in parent.SubObjectGuids)
            {
                IMetaObject slave = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, tmpGuid);
                foreach (Guid tmp in slave.SubObjectGuids)
                {
                    slaveGuids.Add(tmp);
                }
            }

            int count = 0;

            foreach (Guid guidTmp in slaveGuids)
            {
                IMetaObject objMetaObject = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, guidTmp);
                IDeviceObject devObject = objMetaObject.Object as IDeviceObject;

                if (devObject != null && devObject.DeviceIdentification.Type == DeviceTypeSlave)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Verifys if the EtherCAT contains an EtherCAT Master Connector.
        /// </summary>
        /// <param name="metaObj">The device/Station object.</param>
        /// <returns></returns>
        public static bool VerifyEthercatExistsInConnector(IMetaObject metaObj)
        {
            foreach (var subObjects in metaObj.SubObjectGuids)
            {
                IMetaObject tmp = SystemInstances.ObjectMgr.GetObjectToRead(SystemInstances.Engine.Projects.PrimaryProject.Handle, subObjects);
                IDeviceObject tmpDevObj = tmp.Object as IDeviceObject;
                if (tmpDevObj != null && tmpDevObj.DeviceIdentification.Type == DeviceTypeMaster)
                {
                    return true;
                }
            }


            return false;
        }

        #endregion

        /// <summary>
        /// Updates the information for the BUS Cycle Task of a connector.
        /// </summary>
        public static void UpdateBusCycleTaskInformation(IConnector2 etherCATConnector)
        {

            IDriverInfo5 driverInfo = etherCATConnector.DriverInfo as IDriverInfo5;

            if (driverInfo != null && driverInfo.BusCycleTask != null)
            {
                // for old version
                if (driverInfo.BusCycleTaskGuid == Guid.Empty)
                {
                    // "Old" version
                    driverInfo.BusCycleTaskGuid = CoDeSysDeviceHelper.GetTaskGuidByName(driverInfo.BusCycleTask);

                    // if not found, try standard SPS-Task
                    if (driverInfo.BusCycleTaskGuid == Guid.Empty)
                    {
                        driverInfo.BusCycleTaskGuid = CoDeSysDeviceHelper.GetFirstUserTaskInProject;
                    }
                }

                // no task should be used
                if (driverInfo.BusCycleTaskGuid.Equals(Guid.Empty))
                {
                    // "No Task" --> no need to update
                    driverInfo.BusCycleTaskGuid = Guid.Empty;
                    return;
                }

                // The name lookup wins over the stored guid whenever they differ, unless
                // the name is not found and gives an empty guid.
                Guid oldTaskGuid = CoDeSysDeviceHelper.GetTaskGuidByName(driverInfo.BusCycleTask);

                // only search new if Guid do not exist in assigned project
                driverInfo.BusCycleTaskGuid = oldTaskGuid.Equals(Guid.Empty) ? driverInfo.BusCycleTaskGuid : oldTaskGuid;

                // test if current guid exists and if filter call back permits
                IMetaObjectStub taskStub = SystemInstances.ObjectMgr.GetMetaObjectStub(SystemInstances.Engine.Projects.PrimaryProject.Handle, driverInfo.BusCycleTaskGuid);

                // check if Device exists and follows current Filter, otherwise "delete" it
                if (!CoDeSysDeviceHelper.DocumentFilterCallBack(null, taskStub, null))
                {
                    // not accepted, use SPS-Task
                    driverInfo.BusCycleTaskGuid = CoDeSysDeviceHelper.GetFirstUserTaskInProject;
                }
            }
        }

        /// <summary>
        /// Controls the enter event of the ethercat bus cycle combo box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "This is the syntax correct of the name.")]
        public static void CBBusCycle_Enter(object sender, EventArgs e)
        {
            ComboBox box = sender as ComboBox;
            int len = box.Items.Count;
            for (int i = 0; i < len; i++)
            {
                object test = box.Items[i];
                // Reads a non-public field by reflection; the item type must have _ObjectGuid, or
                // this throws.
                object guid = test.GetType().GetField("_ObjectGuid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(test);
                Guid tempGuid = new Guid(guid.ToString());
                if (guid != null && tempGuid != Guid.Empty)
                {
                    IMetaObjectStub taskStub = SystemInstances.ObjectMgr.GetMetaObjectStub(SystemInstances.Engine.Projects.PrimaryProject.Handle, tempGuid);
                    // check if Device exists and follows current Filter, otherwise "delete" it
                    if (!CoDeSysDeviceHelper.DocumentFilterCallBack(null, taskStub, null))
                    {
                        box.Items.RemoveAt(i);
                        // After RemoveAt the next item shifts into index i, so i and len are both
                        // stepped back to revisit it.
                        i--;
                        len--;
                    }
                }
                else
                {
                    box.Items.RemoveAt(i);
                    i--;
                    len--;
                }
            }
            if (len >= 1 && box.SelectedItem == null)
            {
                box.SelectedItem = box.Items[0];
            }
        }
    }
}
