using System;
using System.Collections.Generic;
using _3S.ElreVia.DeviceObject;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat.ModularDevice
{
    /// <summary>
    /// Knows which EtherCAT slaves are modular (have slots for modules) and which slave editors are
    /// open. The EtherCAT notification service creates the one instance.
    /// </summary>
    internal class ModularDeviceManager
    {
        private static readonly Dictionary<Guid, object> Editors = new Dictionary<Guid, object>();

        private readonly IDeviceManager _deviceManager;

        internal ModularDeviceManager(IDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
            Instance = this;
        }

        /// <summary>The manager the notification service created last.</summary>
        internal static ModularDeviceManager Instance { get; private set; }

        /// <summary>Registers the open editor of a device.</summary>
        internal static void AddEditor(Guid deviceGuid, object editor)
        {
            Editors[deviceGuid] = editor;
        }

        internal static void RemoveEditor(Guid deviceGuid)
        {
            Editors.Remove(deviceGuid);
        }

        /// <summary>
        /// True when the device has a connector that takes modules (the slot connector the
        /// description converter writes for a slave with slots).
        /// </summary>
        /// <summary>
        /// Runs the update the slave editor deferred after the modules of a modular slave changed:
        /// the process data addresses of its master are calculated again.
        /// </summary>
        internal void PerformPendingUpdate(IDeviceObject device)
        {
            if (!CheckModularDevice(device) || device.MetaObject == null)
            {
                return;
            }
            IConnector master = ETCHelper.GetConnectorMaster(device.MetaObject.ObjectGuid, device.MetaObject.ProjectHandle);
            if (master != null)
            {
                ETCHelper.CalcManualConfig(master.GetDeviceObject().MetaObject, true);
            }
        }

        internal bool CheckModularDevice(IDeviceObject device)
        {
            if (device == null)
            {
                return false;
            }
            foreach (IConnector connector in device.Connectors)
            {
                if (connector.ModuleType == ETCConstants.MODULE_TYPE_PARENT)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
