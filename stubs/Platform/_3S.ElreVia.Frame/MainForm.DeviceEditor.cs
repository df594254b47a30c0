// Stand-in for the host platform: a device that a device editor factory matches opens in that
// factory's editor (a window with a tab per editor page that shows; the editor saves its pages into the device
// when the window closes; while open it is the object's current editor); other devices open with their connectors' editors.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;

namespace _3S.ElreVia.Frame
{
    public partial class MainForm
    {
        /// <summary>The editor's window; null when no device editor factory matches the device.</summary>
        private Form OpenDeviceEditor(int nProjectHandle, Guid objectGuid, string stName)
        {
            IDeviceEditor editor = DeviceEditorFrame.OpenDeviceEditor(nProjectHandle, objectGuid);
            if (editor == null)
            {
                return null;
            }
            // Open on the device, the editor is the current one of the object (the mapping grid edits through it).
            var editors = (global::_3S.ElreVia.Core.EditorManager)Engine.EditorManager;
            editors.OpenEditor(editor.DeviceEditorFrame.Editor);
            Form window = ShowPages(stName, DeviceEditorFrame.VisiblePages(nProjectHandle, objectGuid, editor));
            window.FormClosing += (s, e) => editor.Save(true);
            window.FormClosed += (s, e) => editors.CloseEditor(editor.DeviceEditorFrame.Editor);
            return window;
        }

        /// <summary>Shows the pages in a window of their own, a tab per page.</summary>
        private Form ShowPages(string stName, IEnumerable<IEditorPage> pages)
        {
            var window = new Form { Text = stName, Size = new Size(800, 500) };
            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (IEditorPage page in pages)
            {
                var tab = new TabPage(page.PageName);
                page.Control.Dock = DockStyle.Fill;
                tab.Controls.Add(page.Control);
                tabs.TabPages.Add(tab);
            }
            window.Controls.Add(tabs);
            window.Show(this);
            return window;
        }
    }
}
