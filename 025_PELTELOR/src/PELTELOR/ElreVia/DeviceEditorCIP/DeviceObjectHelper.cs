/*
 * Writes an edited device back to the project only when its host parameters differ from the stored
 * device. CommitOnChange asks CheckChanged first, then fetches the stored object for modification
 * and replaces it with the new device. Its finally block hands the object back through SetObject,
 * passing whether the replacement succeeded. CheckChanged walks connectors and parameters by
 * index, so both devices must list them in the same order for equal devices to compare as
 * unchanged.
 */
using System;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceEditorCIP
{
    partial class DeviceObjectHelper
    {
        public static void CommitOnChange(IDeviceObject oldDevice, IDeviceObject newDevice)
        {
            IMetaObject metaObj = null;
            bool bOk = true;

            try
            {
                if (CheckChanged(oldDevice, newDevice))
                {
                    // The stored object is found by the old device's project handle and object
                    // GUID, so oldDevice must still belong to a project object.
                    metaObj = APEnvironment.ObjectMgr.GetObjectToModify(oldDevice.MetaObject.ProjectHandle,
                        oldDevice.MetaObject.ObjectGuid);
                    if (metaObj != null)
                    {
                        (metaObj as IMetaObject2).ReplaceObject(newDevice);
                    }
                }
            }
            catch
            {
                // Any exception from the lookup or the replace is swallowed here and only reaches
                // SetObject as bOk being false.
                bOk = false;
            }
            finally
            {
                // Runs after success or failure, so an object still open for modification is
                // handed back either way; when nothing changed, metaObj stays null and SetObject
                // is not called.
                if (metaObj != null && metaObj.IsToModify)
                {
                    APEnvironment.ObjectMgr.SetObject(metaObj, bOk);
                }
            }
        }

        /// <summary>
        /// Compares host parameters connector by connector; a different number of connectors, or
        /// any error, counts as changed.
        /// </summary>
        public static bool CheckChanged(IDeviceObject oldDevice, IDeviceObject newDevice)
        {
            bool bChanged = false;

            try
            {
                if (oldDevice.Connectors.Count != newDevice.Connectors.Count)
                {
                    return true;
                }
                for (int i = 0; i < oldDevice.Connectors.Count; i++)
                {
                    IConnector oldConnector = oldDevice.Connectors[i];
                    IConnector newConnector = newDevice.Connectors[i];

                    // Example: if both devices have two connectors but the second has 3 parameters
                    // in one and 4 in the other, the else branch sets bChanged without comparing
                    // entries.
                    if (oldConnector.HostParameterSet.Count == newConnector.HostParameterSet.Count)
                    {
                        for (int j = 0; j < oldConnector.HostParameterSet.Count; j++)
                        {
                            IDataElement oldDataElement = oldConnector.HostParameterSet[j];
                            IDataElement newDataElemnt = newConnector.HostParameterSet[j];
                            if (CheckChanged(oldDataElement, newDataElemnt))
                            {
                                bChanged = true;
                                // This leaves only the inner loop; the outer loop goes on with
                                // later connectors, but bChanged cannot return to false.
                                break;
                            }
                        }
                    }
                    else
                    {
                        bChanged = true;
                        break;
                    }
                }
            }
            catch
            {
                bChanged = true;
            }
            return bChanged;
        }
    } // DeviceObjectHelper
} // namespace PELTELOR.CoDeSys.DeviceEditorCIP
