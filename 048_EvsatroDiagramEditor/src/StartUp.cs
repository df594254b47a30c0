/*
 * Registers a fixed set of I/O module device identification ids in the shared I/O modules list
 * once every system instance exists. StartUp implements ISystemInstanceRequiresInitialization, and
 * its callback OnAllSystemInstancesAvailable runs AddIoModules. Registering inside that callback,
 * rather than in a constructor, means AP.Deps.IoModulesList can be reached while the registrations
 * run.
 */
using Evsatro.DiagramEditor;
using Evsatro.Devices.ShapeControllers.Modules;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{f68b058c-fac7-4926-b43f-6b3f7f2ab035}")]
    [SystemInterface("Evsatro.DiagramEditor.StartUp")]
    public class StartUp : ISystemInstanceRequiresInitialization
    {
        public void OnAllSystemInstancesAvailable()
        {
            AddIoModules();
        }
        private void AddIoModules()
        {
            // The list is fetched once and then filled with twenty ids: eleven NJ modules followed
            // by nine NX modules, each taken from its class's DeviceIdentificationId.
            var ioModulesList = AP.Deps.IoModulesList;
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
            ioModulesList.AddIoModule(NX6014.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX6020.DeviceIdentificationId);
            ioModulesList.AddIoModule(NX6100.DeviceIdentificationId);
        }
    }
}
