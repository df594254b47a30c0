// Stand-in for the host platform: the simulation mode of the active application of the primary project, a toggle of
// the Online menu; its check mark is the simulation mode of the controller holding the application, and running it
// switches that mode.
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.OnlineCommands
{
    [TypeGuid("{515e05ec-aece-47d7-98a6-5c582ba392fb}")]
    public class SwitchSimulationModeCommand : OnlineCommand, IToggleCommand
    {
        public override string Name => "Simulation";

        public override string Description => "Switches the simulation mode of the active application";

        public override bool Enabled => ActiveApplication != Guid.Empty;

        public override string[] BatchCommand => new[] { "online", "simulation" };

        public bool Checked => Enabled && ((DeviceObject.DeviceObject)Controller(false).Object).SimulationMode;

        public bool RadioCheck => false;

        public override void ExecuteBatch(string[] arguments)
        {
            if (!Enabled)
            {
                throw new InvalidOperationException("No application is active.");
            }
            IMetaObject controller = Controller(true);
            var device = (DeviceObject.DeviceObject)controller.Object;
            device.SimulationMode = !device.SimulationMode;
            ObjectManager.SetObject(controller, true, null);
        }

        private static IObjectManager ObjectManager => ComponentManager.Singleton.GetSystemInstance<IObjectManager>();

        /// <summary>The device the active application stands below.</summary>
        private static IMetaObject Controller(bool toModify)
        {
            int handle = ComponentManager.Singleton.GetSystemInstance<Core.IEngine>().Projects.PrimaryProject.Handle;
            IMetaObjectStub stub = ObjectManager.GetMetaObjectStub(handle, ActiveApplication);
            while (!typeof(DeviceObject.IDeviceObject).IsAssignableFrom(stub.ObjectType))
            {
                stub = ObjectManager.GetMetaObjectStub(handle, stub.ParentObjectGuid);
            }
            return toModify ? ObjectManager.GetObjectToModify(handle, stub.ObjectGuid) : ObjectManager.GetObjectToRead(handle, stub.ObjectGuid);
        }
    }
}
