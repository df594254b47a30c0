/*
 * Reads and writes a Boolean Initialized host parameter on a device's connectors. CheckInitialized
 * is true as soon as one connector holds a true value, and false for objects that are not devices
 * or where no connector does. SetInitialized adds the parameter, read-only and typed BOOL, if it
 * is missing, then sets it to TRUE.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.DeviceEditorProfibus.Config
{
    /// <summary>Whether the controller already gave a slave its address, watchdog and structure bit.</summary>
    static class DeviceInitStatus
    {
        internal static bool CheckInitialized(IMetaObject metaObject)
        {
            IDeviceObject device = metaObject.Object as IDeviceObject;
            if (device != null)
            {
                foreach (IConnector connector in device.Connectors)
                {
                    IParameter initialized = connector.HostParameterSet.GetParameter(SlaveParams.Initialized.Id);
                    if (initialized != null && ParameterUtil.GetBool(initialized.Value))
                        return true;
                }
            }
            return false;
        }

        internal static void SetInitialized(IConnector slaveConnector)
        {
            IParameter initialized = slaveConnector.HostParameterSet.GetParameter(SlaveParams.Initialized.Id)
                ?? slaveConnector.HostParameterSet.AddParameter(SlaveParams.Initialized.Id, SlaveParams.Initialized.Name, AccessRight.Read, AccessRight.Read, ChannelType.None, "std:BOOL");
            initialized.Value = "TRUE";
        }
    }
}
