// Stand-in for the host platform: the frame's device editor: a device object of the project tree opens
// in a window with the pages of its connectors' editors that show (DeviceEditorFrame.VisiblePages), each
// made by the connector editor factory that fits the connector best, unless a device editor factory matches the device (MainForm.DeviceEditor.cs); an
// explicit connector of a device opens in its default editor view.
using System;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        private void JoinDeviceEditor()
        {
            _projectTree.NodeMouseDoubleClick += (s, e) => OpenDevice(e.Node);
            // A device added (from a script, a command or a plug-in) shows in the tree at once.
            ComponentManager.Singleton.GetSystemInstance<IObjectManager>().ObjectAdded += (s, e) =>
            {
                if (InvokeRequired)
                    BeginInvoke(new Action(RefreshProjectTree));
                else
                    RefreshProjectTree();
            };
        }

        /// <summary>
        /// Opens the editor of the device object the node of the project tree shows (its tag tells the
        /// project handle and object guid; an untagged node below a project stands at the index of its
        /// object among the project's objects); false when the object is no device and opens in no editor view.
        /// </summary>
        private bool OpenDevice(TreeNode node)
        {
            int nProjectHandle;
            Guid objectGuid;
            var objectManager = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            if (node.Tag != null)
            {
                try
                {
                    dynamic tag = node.Tag;
                    nProjectHandle = tag.ProjectHandle;
                    objectGuid = tag.ObjectGuid;
                }
                catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
                {
                    return false;
                }
            }
            else
            {
                IProject project = node.Parent == null ? null : Engine.Projects.Projects.ElementAtOrDefault(node.Parent.Index);
                Guid[] objects = project == null ? new Guid[0] : objectManager.GetAllObjects(project.Handle).ToArray();
                if (node.Index >= objects.Length)
                {
                    return false;
                }
                nProjectHandle = project.Handle;
                objectGuid = objects[node.Index];
            }
            var device = objectManager.ExistsObject(nProjectHandle, objectGuid) ? objectManager.GetObjectToRead(nProjectHandle, objectGuid)?.Object as IDeviceObject : null;
            if (device == null)
            {
                // An explicit connector opens in its default editor view, and so does another object of an untagged node
                // where a factory takes it.
                IMetaObjectStub stub = objectManager.ExistsObject(nProjectHandle, objectGuid) ? objectManager.GetMetaObjectStub(nProjectHandle, objectGuid) : null;
                if (stub == null)
                {
                    return false;
                }
                Guid factory = Engine.Frame.ViewFactoryManager.GetDefaultEditorViewFactory(stub.ObjectType, stub.EmbeddedObjectTypes);
                if (!typeof(IExplicitConnector).IsAssignableFrom(stub.ObjectType) && (node.Tag != null || factory == Guid.Empty))
                {
                    return false;
                }
                Engine.Frame.OpenEditorView(stub, factory, null);
                return true;
            }
            string stName = node.Text;
            try
            {
                // The device's editor view is told as opening first; a plug-in may open another editor instead.
                if (((Frame)Engine.Frame).IsOpeningCancelled(new DeviceEditorFrame(nProjectHandle, objectGuid)))
                {
                    return true;
                }
                if (OpenDeviceEditor(nProjectHandle, objectGuid, stName))
                {
                    return true;
                }
                // Each editor makes its pages when it is loaded.
                ShowPages(stName, CreateConnectorEditors(nProjectHandle, objectGuid, device).SelectMany(editor => { editor.Reload(); return DeviceEditorFrame.VisiblePages(nProjectHandle, objectGuid, editor); }));
            }
            catch (Exception ex)
            {
                Engine.MessageService.Error(ex.Message);
            }
            return true;
        }

        /// <summary>For each connector of the device, the editor of the factory that fits it best (none when no factory fits).</summary>
        public static IConnectorEditor[] CreateConnectorEditors(int nProjectHandle, Guid objectGuid, IDeviceObject device)
        {
            var factories = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IConnectorEditorFactory).FullName)
                .Select(g => ComponentManager.Singleton.CreateInstance<IConnectorEditorFactory>(g)).ToList();
            var editors = new System.Collections.Generic.List<IConnectorEditor>();
            foreach (IConnector connector in device.Connectors)
            {
                IConnectorEditorFactory factory = factories.Where(f => f.GetMatch(device, connector) > 0).OrderByDescending(f => f.GetMatch(device, connector)).FirstOrDefault();
                if (factory == null)
                {
                    continue;
                }
                IConnectorEditor editor = factory.Create(device, connector, null);
                editor.ConnectorEditorFrame = new DeviceEditorFrame(nProjectHandle, objectGuid);
                editor.ConnectorId = connector.ConnectorId;
                editors.Add(editor);
            }
            return editors.ToArray();
        }
    }
}
