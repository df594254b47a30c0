// Stand-in for the host platform: the module tree below a connector (the child connectors of the
// devices plugged below the connector's device in the object manager), and batched updates.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceObject
{
    public partial class Connector : IConnector10, IParameterSet5, IIoProvider
    {
        public IEnumerable<string> AdditionalInterfaces { get; } = new List<string>();

        public ICustomItemList CustomItems { get; private set; } = new CustomItemList();

        public IDriverInfo DriverInfo => (Device as IDeviceObject2)?.DriverInfo;

        public IDeviceObject GetHost() => Device;

        /// <summary>The editor pages the description allows; none unless set.</summary>
        public string[] AllowedPages { get; set; } = new string[0];

        /// <summary>A copy for the copy of the device, with copies of the parameters and slots (an explicit one of an explicit connector).</summary>
        internal Connector CloneFor(IDeviceObject device)
        {
            Connector copy = IsExplicit ? new ExplicitConnector() : new Connector();
            copy.ConnectorId = ConnectorId;
            copy.Device = device;
            copy.ModuleType = ModuleType;
            copy.ConnectorRole = ConnectorRole;
            copy.Interface = Interface;
            copy.VisibleInterfaceName = VisibleInterfaceName;
            copy.CustomItems = CustomItems;
            copy.AllowedPages = AllowedPages;
            copy.IsExplicit = IsExplicit;
            foreach (Parameter parameter in _parameters)
            {
                copy.Add(parameter.CloneParameter());
            }
            copy._sections.AddRange(_sections);
            foreach (IAdapter adapter in AdapterList)
            {
                copy.AdapterList.Add(adapter is SlotAdapter slot ? new SlotAdapter((Guid[])slot.Modules.Clone()) : adapter);
            }
            return copy;
        }

        private int _updateDepth;

        public void BeginUpdate() => _updateDepth++;

        public void EndUpdate() => _updateDepth--;

        /// <summary>The child connectors of the devices plugged below this connector's device.</summary>
        public System.Collections.IEnumerable Children => ChildConnectors();

        public IIoModuleIterator CreateModuleIterator() => new ModuleIterator(this);

        private List<IConnector> ChildConnectors() => ChildConnectors(Device);

        private static List<IConnector> ChildConnectors(IDeviceObject parent)
        {
            var modules = new List<IConnector>();
            IMetaObject meta = parent?.MetaObject;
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
            return modules;
        }

        /// <summary>
        /// Walks the module tree depth first: it starts at the connector itself; a module's children
        /// are the child connectors of the devices plugged below its device.
        /// </summary>
        private sealed class ModuleIterator : IIoModuleIterator
        {
            private readonly IConnector _root;
            private readonly Stack<List<IConnector>> _levels = new Stack<List<IConnector>>();
            private readonly Stack<int> _indices = new Stack<int>();

            internal ModuleIterator(IConnector root)
            {
                _root = root;
            }

            private IConnector At => _levels.Count == 0 ? _root : _levels.Peek()[_indices.Peek()];

            public IIoModule Current => new Module(At);

            public bool MoveToFirstChild()
            {
                List<IConnector> children = ChildConnectors(At.GetDeviceObject());
                if (children.Count == 0)
                {
                    return false;
                }
                _levels.Push(children);
                _indices.Push(0);
                return true;
            }

            public bool MoveToNextSibling()
            {
                if (_levels.Count == 0 || _indices.Peek() + 1 >= _levels.Peek().Count)
                {
                    return false;
                }
                _indices.Push(_indices.Pop() + 1);
                return true;
            }

            public bool MoveToParent()
            {
                if (_levels.Count == 0)
                {
                    return false;
                }
                _levels.Pop();
                _indices.Pop();
                return true;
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

            public void Save(bool commit, _3S.ElreVia.Core.Objects.IEditor editor)
            {
                IMetaObject meta = _connector.GetDeviceObject()?.MetaObject;
                if (meta != null)
                {
                    ComponentManager.Singleton.GetSystemInstance<IObjectManager>().SetObject(meta, commit, editor);
                }
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// A parameter of a structured type that the device declares (TypeDefinitions, the declaration
        /// "STRUCT name : type; ... END_STRUCT") gets one component per member, of value 0.
        /// </summary>
        private void AddTypeMembers(Parameter parameter, string type)
        {
            string declaration;
            var types = (Device as IDeviceObject14)?.TypeDefinitions;
            if (type == null || types == null || !types.Types.TryGetValue(type, out declaration) || declaration == null)
                return;
            foreach (string member in declaration.Replace("END_STRUCT", string.Empty).Replace("STRUCT", string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = member.Split(':');
                if (parts.Length == 2)
                    parameter.AddSubElement(parts[0].Trim(), parts[1].Trim(), "0");
            }
        }
    }
}
