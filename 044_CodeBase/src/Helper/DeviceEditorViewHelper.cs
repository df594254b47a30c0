using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.DeviceEditor;

namespace CodeBase.Helper
{
    /// <summary>
    /// Finds the controls the pages of an open device editor show.
    /// </summary>
    public static class DeviceEditorViewHelper
    {
        /// <summary>
        /// The first control of the type on the editor's pages (a page's control or one inside it), or null.
        /// </summary>
        public static T FindDeviceEditorControl<T>(IDeviceEditorFrame2 deviceEditorFrame)
            where T : Control
        {
            return deviceEditorFrame.BaseDeviceEditors.SelectMany(editor => editor.Pages)
                                    .Select(page => FindIn<T>(page.Control))
                                    .FirstOrDefault(control => control != null);
        }

        private static T FindIn<T>(Control control)
            where T : Control
        {
            if (control == null || control is T)
            {
                return (T)control;
            }

            return control.Controls.Cast<Control>().Select(FindIn<T>).FirstOrDefault(found => found != null);
        }
    }
}
