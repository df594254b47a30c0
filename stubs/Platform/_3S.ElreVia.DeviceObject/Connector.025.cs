// Stand-in for the host platform: the module tree below a connector: the child connectors of the
// devices plugged below the connector's device in the object manager.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public partial class Connector : IConnector10
    {
        public IEnumerable<string> AdditionalInterfaces { get; } = new List<string>();

        public IIoModuleIterator CreateModuleIterator()
        {
            var modules = new List<IConnector>();
            IMetaObject meta = Device?.MetaObject;
            if (meta != null)
            {
                var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
                foreach (Guid guid in meta.SubObjectGuids)
                {
                    if (objects.GetObjectToRead(meta.ProjectHandle, guid).Object is IDeviceObject device)
                    {
                        modules.AddRange(device.Connectors.Cast<IConnector>().Where(c => c.ConnectorRole == ConnectorRole.Child));
                    }
                }
            }
            return new ModuleIterator(modules);
        }

        private sealed class ModuleIterator : IIoModuleIterator
        {
            private readonly List<IConnector> _modules;
            private int _index = -1;

            internal ModuleIterator(List<IConnector> modules)
            {
                _modules = modules;
            }

            public IIoModule Current => _index >= 0 && _index < _modules.Count ? new Module(_modules[_index]) : null;

            public bool MoveToFirstChild()
            {
                _index = 0;
                return _modules.Count > 0;
            }

            public bool MoveToNextSibling()
            {
                return ++_index < _modules.Count;
            }

            public void Dispose()
            {
            }
        }

        private sealed class Module : IIoModule, IIoModuleEditorHelper
        {
            private readonly IConnector _connector;

            internal Module(IConnector connector)
            {
                _connector = connector;
            }

            public bool IsConnector => true;

            public IIoModuleEditorHelper CreateEditorHelper() => this;

            public IConnector GetConnector(bool bToModify) => _connector;

            public void Dispose()
            {
            }
        }
    }
}
