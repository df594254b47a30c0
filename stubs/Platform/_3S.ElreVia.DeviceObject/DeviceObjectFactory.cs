// Stand-in for the host platform: the factory of device objects. A device is made from its installed
// description (batch arguments: type, id, version[, module id]); once in the project, its explicit
// connectors become objects below it, as the device-add command places them, a PLC's application
// (if its description has one) and the fixed devices its description names.
using System;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{29813afc-1488-472d-93a8-5aa2229664f7}")]
    public class DeviceObjectFactory : ObjectFactory
    {
        public DeviceObjectFactory() : base("Device", typeof(DeviceObject))
        {
        }

        public override IObject Create(string[] stBatchArguments)
        {
            bool isModule = stBatchArguments.Length > 3 && !string.IsNullOrEmpty(stBatchArguments[3]);
            var identification = isModule ? new ModuleIdentification { ModuleId = stBatchArguments[3] } : new DeviceIdentification();
            identification.Type = int.Parse(stBatchArguments[0], CultureInfo.InvariantCulture);
            identification.Id = stBatchArguments[1];
            identification.Version = stBatchArguments[2];
            var description = ComponentManager.Singleton.GetSystemInstance<IDeviceRepository>().GetDevice(identification) as DeviceDescription;
            if (description == null)
                throw new ArgumentException("The device " + identification.Id + " " + identification.Version + " is not installed.");
            DeviceObject device = DeviceObject.FromDescription(description);
            if (isModule)
                device.DeviceIdentification = identification;
            return device;
        }

        public override void ObjectCreated(int nProjectHandle, Guid guidObject)
        {
            var objectManager = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            if (objectManager.GetObjectToRead(nProjectHandle, guidObject).Object is DeviceObject device)
            {
                foreach (ExplicitConnector connector in device.Connectors.OfType<ExplicitConnector>())
                {
                    objectManager.AddObject(nProjectHandle, guidObject, Guid.NewGuid(), connector, connector.VisibleInterfaceName ?? connector.Interface ?? "Connector " + connector.ConnectorId, -1);
                }
                var repository = ComponentManager.Singleton.GetSystemInstance<IDeviceRepository>();
                if (!(repository.GetDevice(device.DeviceIdentification) is DeviceDescription description))
                    return;
                if (description.HasApplication)
                {
                    Guid application = objectManager.AddObject(nProjectHandle, guidObject, Guid.NewGuid(), new ApplicationObject.ApplicationObject(), "Application", -1);
                    objectManager.AddObject(nProjectHandle, application, Guid.NewGuid(), new LibManObject.LibManObject(), "Library Manager", -1);
                    if (ComponentManager.Singleton.GetSystemInstance<Core.IEngine>().Projects.GetProjectByHandle(nProjectHandle) is Core.Project project && project.ActiveApplication == Guid.Empty)
                        project.ActiveApplication = application;
                    if (device.DriverInfo is DriverInfo driverInfo && driverInfo.IoApplication == Guid.Empty)
                        driverInfo.IoApplication = application;
                }
                foreach (var fixedDevice in description.FixedDevices)
                {
                    if (repository.GetDevice(fixedDevice.Key) is DeviceDescription fixedDescription)
                    {
                        Guid fixedGuid = objectManager.AddObject(nProjectHandle, guidObject, Guid.NewGuid(), DeviceObject.FromDescription(fixedDescription), fixedDevice.Value ?? fixedDescription.Name, -1);
                        ObjectCreated(nProjectHandle, fixedGuid);
                    }
                }
            }
        }
    }
}
