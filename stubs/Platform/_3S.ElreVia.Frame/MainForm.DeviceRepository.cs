// Stand-in for the host platform: the frame's main window: the device repository's window lists the
// installed devices and installs a description file.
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
    }
}
