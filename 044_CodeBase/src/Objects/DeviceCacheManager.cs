using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeBase.Objects
{
    /// <summary>
    /// Keeps one value per device of a project, computed from the device's stub by the function
    /// given to the constructor.
    /// </summary>
    public class DeviceCacheManager<T>
    {
        private readonly Func<IMetaObjectStub, T> _compute;
        private readonly List<DeviceInfo> _infos = new List<DeviceInfo>();

        public DeviceCacheManager(Func<IMetaObjectStub, T> compute)
        {
            _compute = compute;
        }

        /// <summary>The value of each device last processed, with the device's name.</summary>
        public IEnumerable<DeviceInfo> Infos => _infos;

        /// <summary>
        /// Computes the value of every device of the project again; true when the project holds
        /// devices.
        /// </summary>
        public bool ProcessDevices(int projectHandle)
        {
            var objectMgr = CdsObjectsHelper.AP.Deps.ObjectMgr;
            _infos.Clear();
            foreach (Guid objectGuid in objectMgr.GetAllObjects(projectHandle))
            {
                IMetaObjectStub stub = objectMgr.GetMetaObjectStub(projectHandle, objectGuid);
                if (typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
                {
                    _infos.Add(new DeviceInfo(stub.Name, _compute(stub)));
                }
            }
            return _infos.Any();
        }

        public class DeviceInfo
        {
            internal DeviceInfo(string name, T info)
            {
                Name = name;
                Info = info;
            }

            public string Name { get; }

            public T Info { get; }
        }
    }
}
