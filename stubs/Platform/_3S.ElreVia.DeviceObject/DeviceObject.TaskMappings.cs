// Stand-in for the host platform: the task mappings of a device object: the channels of the device and
// of the devices below it that are mapped to a variable, each as the data element a task uses. The I/O application
// asked for is not read: a device here keeps one set of mappings, not one per application.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public partial class DeviceObject : IDeviceObject10
    {
        public List<IIOTaskUsage> GetTaskMappings(Guid ioApplication)
        {
            var usages = new List<IIOTaskUsage>();
            AddTaskMappings(this, usages);
            return usages;
        }

        private static void AddTaskMappings(IDeviceObject device, List<IIOTaskUsage> usages)
        {
            foreach (IConnector connector in device.Connectors)
            {
                foreach (IParameter parameter in connector.HostParameterSet)
                {
                    if (parameter.ChannelType != ChannelType.None && parameter.IoMapping != null
                        && (!string.IsNullOrEmpty(parameter.IoMapping.Variable) || parameter.IoMapping.VariableMappings?.Count > 0))
                        usages.Add(new TaskUsage((IDataElement)parameter));
                }
            }
            IMetaObject meta = device.MetaObject;
            if (meta == null)
                return;
            var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            foreach (Guid child in meta.SubObjectGuids)
            {
                if (objects.GetObjectToRead(meta.ProjectHandle, child).Object is IDeviceObject childDevice)
                    AddTaskMappings(childDevice, usages);
            }
        }

        private sealed class TaskUsage : IIOTaskUsage
        {
            public TaskUsage(IDataElement dataElement)
            {
                DataElement = dataElement;
            }

            public IDataElement DataElement { get; }
        }
    }
}
