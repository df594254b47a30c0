// Stand-in for the host platform: the device editor's frame over one object of the in-memory object
// manager; its editor reads and modifies that object.
using System;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceEditor
{
    public class DeviceEditorFrame : IParameterSetEditorFrame2
    {
        public DeviceEditorFrame(int nProjectHandle, Guid objectGuid)
        {
            Editor = new ObjectEditor(nProjectHandle, objectGuid);
        }

        public IEditor Editor { get; }

        /// <summary>The frame's own panel, where the pages are shown.</summary>
        public System.Windows.Forms.Control Control { get; } = new System.Windows.Forms.Panel();

        public event _3S.ElreVia.DeviceObject.ParameterChangedEventHandler ParameterChanged;

        /// <summary>The device object the frame shows, read or taken for modification.</summary>
        public _3S.ElreVia.DeviceObject.IDeviceObject GetAssociatedDeviceObject(bool bToModify)
        {
            IMetaObject metaObject = bToModify ? Editor.GetObjectToModify() : Editor.GetObjectToRead();
            return metaObject?.Object as _3S.ElreVia.DeviceObject.IDeviceObject;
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

        /// <summary>The pages the frame shows, one tab each.</summary>
        public System.Windows.Forms.TabControl Tabs { get; } = new System.Windows.Forms.TabControl { Dock = System.Windows.Forms.DockStyle.Fill };

        /// <summary>Shows the pages of the connector editors (the one given asks again for its pages).</summary>
        public void UpdatePages(IConnectorEditor editor)
        {
            Tabs.TabPages.Clear();
            foreach (IConnectorEditor each in Editors)
            {
                foreach (IEditorPage page in each.Pages)
                {
                    var tab = new System.Windows.Forms.TabPage(page.PageName);
                    page.Control.Dock = System.Windows.Forms.DockStyle.Fill;
                    tab.Controls.Add(page.Control);
                    Tabs.TabPages.Add(tab);
                }
            }
        }

        /// <summary>The connector editors shown in the frame.</summary>
        public System.Collections.Generic.List<IConnectorEditor> Editors { get; } = new System.Collections.Generic.List<IConnectorEditor>();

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
    }
}
