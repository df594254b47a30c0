// Stand-in for the host platform: the device manager over the object manager's device objects.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Messages;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{6f2b0a51-0c5e-4a59-9a8e-2d8d3c7a41e4}")]
    [SystemInterface("_3S.ElreVia.DeviceObject.IDeviceManager")]
    public partial class DeviceManager : IDeviceManager, IDeviceManagerMessageStorage
    {
        private static IObjectManager ObjectMgr => ComponentManager.Singleton.GetSystemInstance<IObjectManager>();

        /// <summary>The buffer reads the devices of the primary project that pass the filter each time it is asked.</summary>
        public IDeviceManagerBuffer CreateDeviceBuffer(Predicate<IDeviceManagerInfo> filter)
        {
            return new DeviceManagerBuffer(() =>
            {
                IProject project = ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject;
                return project == null ? new List<Guid>() : Devices(project.Handle).Where(d => filter(CreateInfo(project.Handle, d))).ToList();
            });
        }

        public IDeviceManagerInfo CreateInfo(IDeviceObject device)
        {
            foreach (int handle in ((ObjectManager)ComponentManager.Singleton.GetSystemInstance<IObjectManager>()).ProjectHandles)
            {
                foreach (Guid guid in Devices(handle))
                {
                    if (ObjectMgr.GetObjectToRead(handle, guid).Object == device)
                    {
                        return new DeviceManagerInfo(handle, guid, device);
                    }
                }
            }
            throw new ArgumentException("The device is in no project.", nameof(device));
        }

        public IDeviceManagerInfo CreateInfo(int nProjectHandle, Guid objectGuid)
        {
            return new DeviceManagerInfo(nProjectHandle, objectGuid, ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid).Object);
        }

        /// <summary>The devices below the device that has the connector.</summary>
        public IEnumerable<IDeviceManagerInfo> GetChildDevices(IConnector connector)
        {
            foreach (int handle in ((ObjectManager)ComponentManager.Singleton.GetSystemInstance<IObjectManager>()).ProjectHandles)
            {
                foreach (Guid guid in Devices(handle))
                {
                    var device = (IDeviceObject)ObjectMgr.GetObjectToRead(handle, guid).Object;
                    if (device.Connectors.Cast<IConnector>().Contains(connector))
                    {
                        return ObjectMgr.GetMetaObjectStub(handle, guid).SubObjectGuids
                            .Where(g => typeof(IDeviceObject).IsAssignableFrom(ObjectMgr.GetMetaObjectStub(handle, g).ObjectType))
                            .Select(g => CreateInfo(handle, g)).ToList();
                    }
                }
            }
            return new List<IDeviceManagerInfo>();
        }

        /// <summary>The object above the device that has the connector.</summary>
    public IDeviceManagerInfo GetParent(IConnector connector)
    {
        foreach (int handle in ((ObjectManager)ComponentManager.Singleton.GetSystemInstance<IObjectManager>()).ProjectHandles)
        {
            foreach (Guid guid in Devices(handle))
            {
                if (((IDeviceObject)ObjectMgr.GetObjectToRead(handle, guid).Object).Connectors.Cast<IConnector>().Contains(connector))
                {
                    return CreateInfo(handle, ObjectMgr.GetMetaObjectStub(handle, guid).ParentObjectGuid);
                }
            }
        }
        return null;
    }

    public event DeviceEventHandler DevicePlugged;

    public event DeviceCancelEventHandler DevicePlugging;

    /// <summary>Plugs a device below another object, unless a DevicePlugging listener cancels.</summary>
    public Guid PlugDevice(int nProjectHandle, Guid parentGuid, IDeviceObject device, string name)
    {
        var plugging = new DeviceCancelEventArgs(nProjectHandle, Guid.NewGuid(), name);
        DevicePlugging?.Invoke(this, plugging);
        if (plugging.Cancel)
        {
            return Guid.Empty;
        }
        ((ObjectManager)ObjectMgr).AddObject(nProjectHandle, parentGuid, plugging.ObjectGuid, device, name, -1);
        DevicePlugged?.Invoke(this, new DeviceEventArgs(nProjectHandle, plugging.ObjectGuid, device.DeviceIdentification));
        return plugging.ObjectGuid;
    }

    private readonly List<Tuple<Guid, Guid, IMessage>> _messages = new List<Tuple<Guid, Guid, IMessage>>();

    public void ClearMessages(Guid applicationGuid, Guid ownerTypeGuid)
    {
        _messages.RemoveAll(m => m.Item1 == applicationGuid && m.Item2 == ownerTypeGuid);
    }

    public void AddMessage(Guid applicationGuid, Guid objectGuid, Guid ownerTypeGuid, IMessage message)
    {
        _messages.Add(Tuple.Create(applicationGuid, ownerTypeGuid, message));
        // The message list shows them with the compile messages.
        ComponentManager.Singleton.GetSystemInstance<IMessageStorage>().AddMessage(ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<CompileMessageCategory>().First(), message);
    }

    public IMessage[] GetMessages(Guid applicationGuid)
    {
        return _messages.Where(m => m.Item1 == applicationGuid).Select(m => m.Item3).ToArray();
    }

    public event DeviceEventHandler DeviceUpdated;

    /// <summary>
    /// "Update device": the device object at objectGuid is replaced by newDevice (the device of
    /// the new description). For each pair of connectors, the first registered parameter update
    /// factory that matches decides which old values the new parameters keep and which new
    /// parameters stay; without one, the new parameters stand as they are. DeviceUpdated follows.
    /// </summary>
    public void UpdateDevice(int nProjectHandle, Guid objectGuid, IDeviceObject newDevice)
    {
        var meta = (MetaObject)ObjectMgr.GetObjectToModify(nProjectHandle, objectGuid);
        var oldDevice = (IDeviceObject)meta.Object;
        List<IUpdateDeviceParametersFactory> factories = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IUpdateDeviceParametersFactory).FullName)
            .Select(g => ComponentManager.Singleton.InstanceFactory.CreateInstance<IUpdateDeviceParametersFactory>(g)).ToList();
        factories.AddRange(ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IUpdateDeviceParametersFactory2).FullName)
            .Select(g => new UpdateDeviceParametersFactory2(ComponentManager.Singleton.InstanceFactory.CreateInstance<IUpdateDeviceParametersFactory2>(g))));
        for (int i = 0; i < newDevice.Connectors.Count && i < oldDevice.Connectors.Count; i++)
        {
            IConnector connector = newDevice.Connectors[i];
            IUpdateDeviceParametersFactory factory = factories.FirstOrDefault(f => f.GetMatch(newDevice, connector));
            if (factory == null)
            {
                continue;
            }
            IParameterSet oldSet = oldDevice.Connectors[i].HostParameterSet;
            IParameterSet newSet = connector.HostParameterSet;
            factory.StartUpdateParameters(newDevice, connector);
            foreach (IParameter parameter in newSet.Cast<IParameter>().ToList())
            {
                if (oldSet.Contains(parameter.Id))
                {
                    IParameter oldParameter = oldSet.GetParameter(parameter.Id);
                    if (factory.MergeParameter(newSet, oldParameter, parameter))
                    {
                        parameter.Value = oldParameter.Value;
                    }
                }
                else if (!factory.AddParameter(newSet, parameter))
                {
                    newSet.RemoveParameter(parameter.Id);
                }
            }
            factory.EndUpdateParameters(newDevice, connector);
        }
        meta.Stub.Object = newDevice;
        ObjectMgr.SetObject(meta, true, null);
        DeviceUpdated?.Invoke(this, new DeviceEventArgs(nProjectHandle, objectGuid, newDevice.DeviceIdentification));
        RaisePeltelorDeviceUpdated(nProjectHandle, objectGuid);
    }

    private static IEnumerable<Guid> Devices(int nProjectHandle)
        {
            return ObjectMgr.GetAllObjects(nProjectHandle).Where(g => typeof(IDeviceObject).IsAssignableFrom(ObjectMgr.GetMetaObjectStub(nProjectHandle, g).ObjectType));
        }

        private sealed class DeviceManagerBuffer : IDeviceManagerBuffer
        {
            private readonly Func<ICollection<Guid>> _devices;

            internal DeviceManagerBuffer(Func<ICollection<Guid>> devices)
            {
                _devices = devices;
            }

            public ICollection<Guid> DeviceGuids => _devices();
        }

        private sealed class DeviceManagerInfo : IDeviceManagerInfo
        {
            internal DeviceManagerInfo(int nProjectHandle, Guid objectGuid, IObject obj)
            {
                ProjectHandle = nProjectHandle;
                ObjectGuid = objectGuid;
                Object = obj;
            }

            public IObject Object { get; }

            public bool IsDevice => Object is IDeviceObject;

            public IList<IConnector> FindConnectors(int nModuleType)
            {
                return FindConnectors(nModuleType, null);
            }

            public int ProjectHandle { get; }

            public Guid ObjectGuid { get; }

            public IList<IConnector> FindConnectors(int nModuleType, ConnectorRole? role)
            {
                return ((IDeviceObject)Object).Connectors.Cast<IConnector>().Where(c => c.ModuleType == nModuleType && (role == null || c.ConnectorRole == role)).ToList();
            }
        }

        /// <summary>A parameter update factory of the second kind, asked as the first kind is.</summary>
        private sealed class UpdateDeviceParametersFactory2 : IUpdateDeviceParametersFactory
        {
            private readonly IUpdateDeviceParametersFactory2 _factory;

            internal UpdateDeviceParametersFactory2(IUpdateDeviceParametersFactory2 factory)
            {
                _factory = factory;
            }

            public bool GetMatch(IDeviceObject deviceObject, IConnector connector) => _factory.GetMatch(deviceObject, connector);

            public void StartUpdateParameters(IDeviceObject deviceObject, IConnector connector) => _factory.StartUpdateParameters(deviceObject, connector);

            public void EndUpdateParameters(IDeviceObject deviceObject, IConnector connector) => _factory.EndUpdateParameters(deviceObject, connector);

            public bool MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam) => _factory.MergeParameter(paramset, oldparam, newparam);

            public bool AddParameter(IParameterSet paramset, IParameter newparam) => _factory.AddParameter(paramset, newparam);
        }
    }
}
