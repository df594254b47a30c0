// Stand-in for the host platform: remembers the folder of a file dialog under a GUID for the session.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Common
{
    public static class FileDialogHelper
    {
        private static readonly Dictionary<Guid, string> s_folders = new Dictionary<Guid, string>();

        public static void RestoreState(FileDialog dialog, Guid guid)
        {
            string stFolder;
            if (s_folders.TryGetValue(guid, out stFolder))
                dialog.InitialDirectory = stFolder;
        }

        public static void StoreState(FileDialog dialog, Guid guid)
        {
            if (!string.IsNullOrEmpty(dialog.FileName))
                s_folders[guid] = Path.GetDirectoryName(dialog.FileName);
        }
    }
}
