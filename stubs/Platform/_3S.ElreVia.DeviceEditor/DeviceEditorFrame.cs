// Stand-in for the host platform: the device editor's frame over one object of the in-memory object
// manager; its editor reads and modifies that object (the frame is the editor view of it). It opens a
// device's editor through the registered device editor factories, an explicit connector's editors through the
// connector editor factories.
using System;
using System.Linq;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceEditor
{
    public class DeviceEditorFrame : IParameterSetEditorFrame2, _3S.ElreVia.Core.Views.IEditorView, IEditor
    {
        public DeviceEditorFrame(int nProjectHandle, Guid objectGuid)
        {
            Editor = new ObjectEditor(nProjectHandle, objectGuid);
        }

        public IEditor Editor { get; private set; }

        /// <summary>The frame's own panel, where the pages are shown.</summary>
        public System.Windows.Forms.Control Control { get; } = new System.Windows.Forms.Panel();

        /// <summary>The frame takes no standard command (its pages are shown by the frame's window, not in this view).</summary>
        public bool CanExecuteStandardCommand(Guid commandGuid) => false;

        public void ExecuteStandardCommand(Guid commandGuid)
        {
        }

        public event _3S.ElreVia.DeviceObject.ParameterChangedEventHandler ParameterChanged;

        /// <summary>The device object the frame shows (or the device of the explicit connector it shows), read or taken for modification.</summary>
        public _3S.ElreVia.DeviceObject.IDeviceObject GetAssociatedDeviceObject(bool bToModify)
        {
            IMetaObject metaObject = bToModify ? Editor.GetObjectToModify() : Editor.GetObjectToRead();
            return metaObject?.Object as _3S.ElreVia.DeviceObject.IDeviceObject ?? (metaObject?.Object as _3S.ElreVia.DeviceObject.IExplicitConnector)?.GetDeviceObject();
        }

        /// <summary>The connector of the device with the id, or null.</summary>
        public _3S.ElreVia.DeviceObject.IConnector GetConnector(int nConnectorId, bool bToModify)
        {
            _3S.ElreVia.DeviceObject.IDeviceObject device = GetAssociatedDeviceObject(bToModify);
            if (device != null)
            {
                foreach (_3S.ElreVia.DeviceObject.IConnector connector in device.Connectors)
                {
                    if (connector.ConnectorId == nConnectorId)
                    {
                        return connector;
                    }
                }
            }
            return null;
        }

        /// <summary>The device object the editor shows.</summary>
        public _3S.ElreVia.DeviceObject.IDeviceObject GetDeviceObject(bool bToModify)
        {
            return GetAssociatedDeviceObject(bToModify);
        }

        /// <summary>The pages the editor gave when it last asked the frame to show them again.</summary>
        public IEditorPage[] UpdatedPages { get; private set; } = new IEditorPage[0];

        public void UpdatePages(IConnectorEditor editor)
        {
            UpdatedPages = editor.Pages;
        }

        /// <summary>
        /// Opens the editor of the device object as the host does: of the registered device editor
        /// factories the one that matches the device best (a match above 0) creates the editor, which
        /// gets a frame over the object and is loaded. Null when no factory matches.
        /// </summary>
        public static IDeviceEditor OpenDeviceEditor(int nProjectHandle, Guid objectGuid)
        {
            var components = _3S.ElreVia.Core.Components.ComponentManager.Singleton;
            var frame = new DeviceEditorFrame(nProjectHandle, objectGuid);
            _3S.ElreVia.DeviceObject.IDeviceObject device = frame.GetDeviceObject(false);
            IDeviceEditorFactory best = null;
            int bestMatch = 0;
            foreach (Guid typeGuid in components.PlugInCache.GetTypesFast(typeof(IDeviceEditorFactory).FullName))
            {
                var factory = components.CreateInstance<IDeviceEditorFactory>(typeGuid);
                int match = factory.GetMatch(device);
                if (match > bestMatch)
                {
                    best = factory;
                    bestMatch = match;
                }
            }
            if (best == null)
            {
                return null;
            }
            IDeviceEditor editor = best.Create(device, null);
            editor.DeviceEditorFrame = frame;
            // The editor makes its pages when it is loaded.
            editor.Reload();
            return editor;
        }

        /// <summary>The name of the object the frame shows.</summary>
        public string Caption => Editor.GetObjectToRead()?.Name;

        public int ProjectHandle => Editor.ProjectHandle;

        public Guid ObjectGuid => Editor.ObjectGuid;

        public IMetaObject GetObjectToRead() => Editor.GetObjectToRead();

        public IMetaObject GetObjectToModify() => Editor.GetObjectToModify();

        public void Reload() => Editor.Reload();

        /// <summary>Saves the pages of the device's editor it shows into the device.</summary>
        public void Save(bool commit)
        {
            DeviceEditor?.Save(commit);
            foreach (IConnectorEditor connectorEditor in ConnectorEditors)
            {
                connectorEditor.Save(commit);
            }
            Editor.Save(commit);
        }

        /// <summary>
        /// The frame shows the object of the project from now on: the pages of the device's editor that
        /// show, a tab each (none when no device editor factory matches the device).
        /// </summary>
        public void SetObject(int projectHandle, Guid objectGuid)
        {
            Editor = new ObjectEditor(projectHandle, objectGuid);
            // An explicit connector shows the pages of its connector's editors, each loaded.
            if (GetObjectToRead()?.Object is _3S.ElreVia.DeviceObject.IExplicitConnector connector)
            {
                ConnectorEditors = _3S.ElreVia.Frame.MainForm.CreateConnectorEditors(projectHandle, objectGuid, connector.GetDeviceObject()).Where(e => e.ConnectorId == connector.ConnectorId).ToArray();
                foreach (IConnectorEditor connectorEditor in ConnectorEditors)
                {
                    connectorEditor.Reload();
                }
            }
            else
            {
                DeviceEditor = OpenDeviceEditor(projectHandle, objectGuid);
            }
            Control.Controls.Clear();
            var tabs = new System.Windows.Forms.TabControl { Dock = System.Windows.Forms.DockStyle.Fill };
            IBaseDeviceEditor[] editors = DeviceEditor == null ? ConnectorEditors : new IBaseDeviceEditor[] { DeviceEditor };
            foreach (IEditorPage page in editors.SelectMany(e => VisiblePages(projectHandle, objectGuid, e)))
            {
                var tab = new System.Windows.Forms.TabPage(page.PageName);
                page.Control.Dock = System.Windows.Forms.DockStyle.Fill;
                tab.Controls.Add(page.Control);
                tabs.TabPages.Add(tab);
            }
            Control.Controls.Add(tabs);
        }

        /// <summary>
        /// The pages of the editor that show: each page the OEM customization's appearance callback
        /// (section "DeviceEditor", key "AppearanceCallback") lets show, all where it gives none.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<IEditorPage> VisiblePages(int nProjectHandle, Guid objectGuid, IBaseDeviceEditor editor)
        {
            var engine = (_3S.ElreVia.Core.IEngine3)_3S.ElreVia.Core.Components.ComponentManager.Singleton.GetSystemInstance<_3S.ElreVia.Core.IEngine>();
            var callback = engine.OEMCustomization.GetValue("DeviceEditor", "AppearanceCallback") as EditorPageAppearanceCallback;
            foreach (IEditorPage page in editor.Pages)
            {
                bool bShow = true;
                callback?.Invoke(nProjectHandle, objectGuid, editor, page, ref bShow);
                if (bShow)
                {
                    yield return page;
                }
            }
        }

        /// <summary>The device's editor the frame shows, opened by SetObject.</summary>
        public IDeviceEditor DeviceEditor { get; private set; }

        /// <summary>The editors of the explicit connector the frame shows, opened by SetObject.</summary>
        public IConnectorEditor[] ConnectorEditors { get; private set; } = new IConnectorEditor[0];

        /// <summary>Selects the position in the pages shown that can select.</summary>
        public void Select(long nPosition, int nLength)
        {
            foreach (IEditorPage3 page in UpdatedPages.OfType<IEditorPage3>())
            {
                page.Select(nPosition, nLength);
            }
        }

        private class ObjectEditor : IEditor
        {
            public ObjectEditor(int nProjectHandle, Guid objectGuid)
            {
                ProjectHandle = nProjectHandle;
                ObjectGuid = objectGuid;
            }

            public int ProjectHandle { get; }

            public Guid ObjectGuid { get; }

            public IMetaObject GetObjectToRead() => _3S.ElreVia.Core.Components.ComponentManager.Singleton.GetSystemInstance<IObjectManager>().GetObjectToRead(ProjectHandle, ObjectGuid);

            public IMetaObject GetObjectToModify() => _3S.ElreVia.Core.Components.ComponentManager.Singleton.GetSystemInstance<IObjectManager>().GetObjectToModify(ProjectHandle, ObjectGuid);

            // The in-memory object manager holds the object itself: there is nothing to reload or write back.
            public void Reload()
            {
            }

            public void Save(bool commit)
            {
            }
        }

        /// <summary>This frame shows no online mode, so its online state never changes.</summary>
        public event EventHandler OnlineStateChanged;
    }
}
