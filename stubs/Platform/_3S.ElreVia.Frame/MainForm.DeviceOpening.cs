// Stand-in for the host platform: the frame's device editor: a device object of the project tree opens
// in a window with the pages of its connectors' editors that show (DeviceEditorFrame.VisiblePages), each
// made by the connector editor factory that fits the connector best, unless a device editor factory matches the device (MainForm.DeviceEditor.cs),
// the window held as the frame's view of the device editor; an explicit connector of a device opens in its default editor view.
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
            // A device or explicit connector opens in the device editor, any other object in its editor.
            _projectTree.NodeMouseDoubleClick += (s, e) =>
            {
                if (!OpenDevice(e.Node))
                    OpenObject(e.Node.Tag);
            };
            // A device added or removed (from a script, a command or a plug-in) shows in the tree at once.
            Action refresh = () =>
            {
                if (InvokeRequired)
                    BeginInvoke(new Action(RefreshProjectTree));
                else
                    RefreshProjectTree();
            };
            ComponentManager.Singleton.GetSystemInstance<IObjectManager>().ObjectAdded += (s, e) => refresh();
            ComponentManager.Singleton.GetSystemInstance<IObjectManager>().ObjectRemoved += (s, e) => refresh();
        }

        /// <summary>
        /// Opens the editor of the device object the node of the project tree shows (its tag tells the
        /// project handle and object guid); false when the object is no device.
        /// </summary>
        private bool OpenDevice(TreeNode node)
        {
            int nProjectHandle;
            Guid objectGuid;
            var objectManager = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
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
            var device = objectManager.ExistsObject(nProjectHandle, objectGuid) ? objectManager.GetObjectToRead(nProjectHandle, objectGuid)?.Object as IDeviceObject : null;
            if (device == null)
            {
                // An explicit connector opens in its default editor view.
                IMetaObjectStub stub = objectManager.ExistsObject(nProjectHandle, objectGuid) ? objectManager.GetMetaObjectStub(nProjectHandle, objectGuid) : null;
                if (stub == null || !typeof(IExplicitConnector).IsAssignableFrom(stub.ObjectType))
                {
                    return false;
                }
                Engine.Frame.OpenEditorView(stub, Engine.Frame.ViewFactoryManager.GetDefaultEditorViewFactory(stub.ObjectType, stub.EmbeddedObjectTypes), null);
                return true;
            }
            string stName = node.Text;
            try
            {
                // The device's editor view is told as opening first; a plug-in may open another editor instead.
                var view = new DeviceEditorFrame(nProjectHandle, objectGuid);
                var frame = (Frame)Engine.Frame;
                if (frame.IsOpeningCancelled(view))
                {
                    return true;
                }
                // Each editor makes its pages when it is loaded; the window is held as the device editor's view.
                Form window = OpenDeviceEditor(nProjectHandle, objectGuid, stName)
                    ?? ShowPages(stName, CreateConnectorEditors(nProjectHandle, objectGuid, device).SelectMany(editor => { editor.Reload(); return DeviceEditorFrame.VisiblePages(nProjectHandle, objectGuid, editor); }));
                frame.HoldOpened(view, TypeGuidAttribute.FromType(typeof(DeviceEditorViewFactory)).Guid, window);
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
