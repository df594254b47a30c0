// Stand-in for the host platform: the command that adds a device to a project. Batch arguments:
// project handle, parent object guid (empty guid: top level), index (-1: at the end), device type,
// id, version, [module id (the device is a module),] name. A device plugged below a parent has itself in the slots of its
// child connectors. A new application comes with its library manager. A parent that the plug-ins'
// relationship check providers refuse is not given the device.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{B3FFC7BE-394A-4e9c-8E85-2FE445849EF6}")]
    public class AddDeviceCommand : IStandardCommand
    {
        private static readonly string[] BATCH_COMMAND = { "device", "add" };

        public Guid Category => Guid.Empty;

        public string Name => "Add Device";

        public string Description => "Adds a device to the project.";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => true;

        public string[] BatchCommand => BATCH_COMMAND;

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException(nameof(arguments));
            if (arguments.Length < 7)
                throw new BatchTooFewArgumentsException(BATCH_COMMAND, arguments.Length, 7);
            if (arguments.Length > 8)
                throw new BatchTooManyArgumentsException(BATCH_COMMAND, arguments.Length, 8);

            int projectHandle = int.Parse(arguments[0], CultureInfo.InvariantCulture);
            Guid parentGuid = new Guid(arguments[1]);
            int index = int.Parse(arguments[2], CultureInfo.InvariantCulture);
            // A module (with its module id) is made from its own description, else its device's.
            var identification = arguments.Length == 8 ? new ModuleIdentification { ModuleId = arguments[6] } : new DeviceIdentification();
            identification.Type = int.Parse(arguments[3], CultureInfo.InvariantCulture);
            identification.Id = arguments[4];
            identification.Version = arguments[5];
            string name = arguments[arguments.Length - 1];

            var repository = ComponentManager.Singleton.GetSystemInstance<IDeviceRepository>();
            var description = repository.GetDevice(identification) as DeviceDescription;
            if (description == null)
                throw new ArgumentException("The device " + identification.Id + " " + identification.Version + " is not installed.");
            var objectManager = (ObjectManager)ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            DeviceObject device = DeviceObject.FromDescription(description);
            if (arguments.Length == 8)
                device.DeviceIdentification = identification;
            Guid deviceGuid = Guid.NewGuid();
            if (parentGuid != Guid.Empty)
            {
                // Plugged below a parent: the slot of each child connector holds the device.
                foreach (Connector connector in device.Connectors.OfType<Connector>().Where(c => c.ConnectorRole == ConnectorRole.Child))
                {
                    foreach (SlotAdapter slot in connector.AdapterList.OfType<SlotAdapter>())
                        slot.Modules = new[] { deviceGuid };
                }
            }
            // A parent the plug-ins' relationship checks refuse takes no device.
            if (parentGuid != Guid.Empty)
                objectManager.AssureProvidersAccept(projectHandle, device.GetType(), null, parentGuid, index, name);
            deviceGuid = objectManager.AddObject(projectHandle, parentGuid, deviceGuid, device, name, index);
            foreach (ExplicitConnector connector in device.Connectors.OfType<ExplicitConnector>())
            {
                objectManager.AddObject(projectHandle, deviceGuid, Guid.NewGuid(), connector, connector.VisibleInterfaceName ?? connector.Interface ?? "Connector " + connector.ConnectorId, -1);
            }
            // The class registered under the system interface "_3S.ElreVia.Ethercat.AllocationChannel"
            // places the new device's I/O channels one by one: handed the channel's address so far and
            // the next free address of its kind in the project.
            Type allocation = ComponentManager.Singleton.PlugInCache.SystemInterfaces.FirstOrDefault(s => s.Key == "_3S.ElreVia.Ethercat.AllocationChannel").Value;
            if (allocation != null)
            {
                foreach (Connector connector in device.Connectors.OfType<Connector>())
                {
                    foreach (IParameter channel in connector.HostParameterSet.Cast<IParameter>().Where(p => (p.ChannelType == ChannelType.Input || p.ChannelType == ChannelType.Output) && !string.IsNullOrEmpty(p.IoMapping.IecAddress)))
                    {
                        object next = allocation.GetMethod("GetNextIECAddress").Invoke(null, new object[] { projectHandle });
                        object newBase = next.GetType().GetProperty(channel.ChannelType == ChannelType.Input ? "Input" : "Output").GetValue(next);
                        allocation.GetMethod("OnObjectAdded").Invoke(null, new[] { channel, connector, Activator.CreateInstance(newBase.GetType(), channel.IoMapping.IecAddress), newBase });
                    }
                }
            }
            var project = ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.GetProjectByHandle(projectHandle) as Project;
            if (description.HasApplication)
            {
                Guid application = objectManager.AddObject(projectHandle, deviceGuid, Guid.NewGuid(), new ApplicationObject.ApplicationObject(), "Application", -1);
                objectManager.AddObject(projectHandle, application, Guid.NewGuid(), new LibManObject.LibManObject(), "Library Manager", -1);
                if (project != null && project.ActiveApplication == Guid.Empty)
                    project.ActiveApplication = application;
                // The PLC's application is the one its I/O configuration belongs to.
                if (objectManager.GetObjectToRead(projectHandle, deviceGuid).Object is IDeviceObject2 plc && plc.DriverInfo is DriverInfo driverInfo && driverInfo.IoApplication == Guid.Empty)
                    driverInfo.IoApplication = application;
            }
            if (project != null)
                project.Dirty = true;
        }

        public bool IsVisible(bool bContextMenu) => false;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }
    }
}
