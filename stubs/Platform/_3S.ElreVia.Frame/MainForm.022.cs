// Stand-in for the host platform: the frame's main window: the node selected in the project tree is
// the selection of its project (the commands read it from there); a device opens (double-click) in the device
// editor with the pages of its connector editors; the device repository's window lists the installed devices and
// installs a description file.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        private static ToolStripMenuItem RepositoryMenu()
        {
            var menu = new ToolStripMenuItem("Tools");
            menu.DropDownItems.Add("Device Repository...", null, (s, e) => ShowRepository());
            return menu;
        }

        /// <summary>The installed devices; "Install..." installs a description file the user picks.</summary>
        private static void ShowRepository()
        {
            var repository = (DeviceRepository)ComponentManager.Singleton.GetSystemInstance<IDeviceRepository>();
            using (var dialog = new Form { Text = "Device Repository", Size = new Size(700, 500), StartPosition = FormStartPosition.CenterParent })
            {
                var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
                list.Columns.Add("Name", 260);
                list.Columns.Add("Type", 80);
                list.Columns.Add("Id", 200);
                list.Columns.Add("Version", 140);
                Action fill = () =>
                {
                    list.Items.Clear();
                    foreach (DeviceDescription device in repository.GetAllDevices().OfType<DeviceDescription>())
                    {
                        list.Items.Add(new ListViewItem(new[] { device.Name, device.DeviceIdentification.Type.ToString(), device.DeviceIdentification.Id, device.DeviceIdentification.Version }));
                    }
                };
                var install = new Button { Text = "Install...", Dock = DockStyle.Bottom };
                install.Click += (s, e) =>
                {
                    using (var open = new OpenFileDialog { Filter = "Device description files (*.xml)|*.xml|All files (*.*)|*.*" })
                    {
                        if (open.ShowDialog(dialog) != DialogResult.OK)
                            return;
                        try
                        {
                            if (repository.InstallFile(open.FileName).Length == 0)
                                Engine.MessageService.Error("No device description was found in " + open.FileName + ".");
                        }
                        catch (Exception ex)
                        {
                            Engine.MessageService.Error(ex.Message);
                        }
                        fill();
                    }
                };
                fill();
                dialog.Controls.Add(list);
                dialog.Controls.Add(install);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Opens a device in the device editor: each connector gets the editor of the registered connector editor
        /// factory that matches it best; their pages are the editor's tabs. Closing the window saves them.
        /// </summary>
        private void OpenDevice(ISVNode node)
        {
            var objects = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            var device = node == null ? null : objects.GetObjectToRead(node.ProjectHandle, node.ObjectGuid).Object as DeviceObject.IDeviceObject;
            if (device == null)
                return;
            try
            {
                var frame = new DeviceEditor.DeviceEditorFrame(node.ProjectHandle, node.ObjectGuid);
                var factories = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(DeviceEditor.IConnectorEditorFactory).FullName)
                    .Select(g => ComponentManager.Singleton.CreateInstance<DeviceEditor.IConnectorEditorFactory>(g)).ToList();
                foreach (DeviceObject.IConnector connector in device.Connectors)
                {
                    DeviceEditor.IConnectorEditorFactory factory = factories.OrderByDescending(f => f.GetMatch(device, connector)).FirstOrDefault(f => f.GetMatch(device, connector) >= 0);
                    DeviceEditor.IConnectorEditor editor = factory?.Create(device, connector, null);
                    if (editor != null)
                    {
                        editor.ConnectorEditorFrame = frame;
                        editor.ConnectorId = connector.ConnectorId;
                        editor.Reload();
                        frame.Editors.Add(editor);
                    }
                }
                frame.UpdatePages(null);
                var window = new Form { Text = objects.GetMetaObjectStub(node.ProjectHandle, node.ObjectGuid).Name, Size = new Size(800, 600) };
                window.Controls.Add(frame.Tabs);
                window.FormClosing += (s, e) => frame.Editors.ForEach(editor => editor.Save(true));
                window.Show(this);
            }
            catch (Exception ex)
            {
                Engine.MessageService.Error(ex.Message);
            }
        }

        /// <summary>The node becomes the selection of its project; other projects keep none.</summary>
        private static void SelectSVNode(ISVNode node)
        {
            foreach (Project project in Engine.Projects.Projects.OfType<Project>())
            {
                project.SelectedSVNodes = node != null && node.ProjectHandle == project.Handle ? new[] { node } : new ISVNode[0];
            }
        }
    }
}
