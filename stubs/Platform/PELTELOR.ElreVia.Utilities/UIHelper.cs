// Stand-in for the host platform: finds the focused user-interface element of a kind.
using System.Linq;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Utilities
{
    public static class UIHelper
    {
        /// <summary>The focused control or the first of its parents that is a T, or null.</summary>
        public static T GetFirstFocusedUiElement<T>() where T : class
        {
            // without a window manager no form is active: the last shown form counts
            Control control = Form.ActiveForm ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            while (control is ContainerControl container && container.ActiveControl != null)
                control = container.ActiveControl;
            for (; control != null; control = control.Parent)
                if (control is T)
                    return control as T;
            return null;
        }
    }
}
