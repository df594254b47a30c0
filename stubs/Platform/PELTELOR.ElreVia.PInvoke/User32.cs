// Stand-in for the host platform: the user32 calls. On Windows they go to user32.dll; where that library
// is not there (Mono on Linux) the focus is read from Windows Forms and the edit messages go to the text box.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.PInvoke
{
    public static class User32
    {
        private static readonly bool s_bWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("user32.dll", EntryPoint = "GetFocus")]
        private static extern IntPtr NativeGetFocus();

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        public static IntPtr GetFocus()
        {
            if (s_bWindows)
                return NativeGetFocus();
            Form form = Form.ActiveForm;
            Control control = form;
            while (control is ContainerControl container && container.ActiveControl != null)
                control = container.ActiveControl;
            return control != null && control.Focused ? control.Handle : IntPtr.Zero;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            if (s_bWindows)
                return NativeSendMessage(hWnd, msg, wParam, lParam);
            TextBoxBase textBox = Control.FromHandle(hWnd) as TextBoxBase;
            if (textBox != null)
            {
                switch ((Msgs)msg)
                {
                    case Msgs.WM_CUT: textBox.Cut(); break;
                    case Msgs.WM_COPY: textBox.Copy(); break;
                    case Msgs.WM_PASTE: textBox.Paste(); break;
                    case Msgs.WM_CLEAR: textBox.SelectedText = string.Empty; break;
                    case Msgs.WM_UNDO: textBox.Undo(); break;
                }
            }
            return IntPtr.Zero;
        }
    }
}
