/*
 * Registers a fixed list of NJ and NX I/O module device identification IDs with the shared
 * IIoModulesList system instance at start-up. The system calls OnAllSystemInstancesAvailable
 * through ISystemInstanceRequiresInitialization. Other components can read the list after that.
 */
using Evsatro.DiagramEditor.Plugin.Interface.IoMappings;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{f68b058c-fac7-4926-b43f-6b3f7f2ab035}")]
    [SystemInterface("Evsatro.DiagramEditor.Plugin.StartUp")]
    public class StartUp : ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// This callback comes after every system instance is available, so the IIoModulesList
        /// lookup is done here and not in the constructor.
        /// </summary>
        public void OnAllSystemInstancesAvailable()
        {
            IIoModulesList ioModulesList = ComponentManager.Singleton.GetSystemInstance<IIoModulesList>();
            // Nineteen IDs are added: eleven NJ modules and then eight NX modules. A new supported
            // module needs one more AddIoModule line here.
            ioModulesList.AddIoModule(NJ1001.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ1005.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ2001.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ6000.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ6001.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ6005.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ6010.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ6011.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ6020.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ6100.DeviceIdentificationId);
            ioModulesList.AddIoModule(NJ6101.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX1001.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX1005.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX2001.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX2020.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX6000.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX6010.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX6020.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX6100.DeviceIdentificationId);
        }
    }
}
