// Stand-in for the host platform: remembers size and position of a form under a GUID for the session.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Common
{
    public static class DialogHelper
    {
        private static readonly Dictionary<Guid, Rectangle> s_bounds = new Dictionary<Guid, Rectangle>();

        public static void RestoreStateWithPosition(Form form, Guid guid)
        {
            Rectangle bounds;
            if (s_bounds.TryGetValue(guid, out bounds))
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds;
            }
        }

        public static void StoreState(Form form, Guid guid)
        {
            s_bounds[guid] = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
        }
    }
}
