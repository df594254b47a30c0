// Stand-in for the host platform: the frame opens a device of the project tree (double-click) in
// the editor its device editor factories give it, a window with a tab per editor page; the editor
// saves its pages into the device when the window closes.
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceEditor;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        private void OpenDevice(object tag)
        {
            var stub = tag as IMetaObjectStub;
            if (stub == null || !typeof(DeviceObject.IDeviceObject).IsAssignableFrom(stub.ObjectType))
            {
                return;
            }
            try
            {
                IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(stub.ProjectHandle, stub.ObjectGuid);
                if (editor == null)
                {
                    return;
                }
                var window = new Form { Text = stub.Name, Size = new Size(800, 500) };
                var tabs = new TabControl { Dock = DockStyle.Fill };
                foreach (IEditorPage page in editor.Pages)
                {
                    var tab = new TabPage(page.PageName);
                    page.Control.Dock = DockStyle.Fill;
                    tab.Controls.Add(page.Control);
                    tabs.TabPages.Add(tab);
                }
                window.Controls.Add(tabs);
                window.FormClosing += (s, e) => editor.Save(true);
                window.Show(this);
            }
            catch (Exception ex)
            {
                Engine.MessageService.Error(ex.Message);
            }
        }
    }
}
