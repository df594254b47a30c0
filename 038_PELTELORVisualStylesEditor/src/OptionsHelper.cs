/*
 * Keeps the recent paths in memory, newest first and at most eight, and stores them as one path
 * per line in a text file under the user's application-data folder. The file changes only when
 * SaveDialogStates runs.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PELTELOR.VisualStylesEditor
{
    /// <summary>
    /// The settings of the editor kept between runs: the recent files (pick list), newest first.
    /// </summary>
    internal static class OptionsHelper
    {
        internal const int MAX_PICK_LIST_ITEMS = 8;

        private static readonly List<string> s_pickList = new List<string>();

        internal static string OptionsFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VisualStylesEditor", "RecentFiles.txt");

        internal static IEnumerable<string> PickListItems => s_pickList;

        /// <summary>
        /// Drops any entry equal ignoring case, then puts the path first and trims to eight. Adding
        /// "C:\A" to [c:\a, B] gives [C:\A, B], and a ninth distinct path pushes out the oldest.
        /// </summary>
        internal static void AddPickListItem(string stPath)
        {
            s_pickList.RemoveAll(p => string.Equals(p, stPath, StringComparison.OrdinalIgnoreCase));
            s_pickList.Insert(0, stPath);
            if (s_pickList.Count > MAX_PICK_LIST_ITEMS)
                s_pickList.RemoveRange(MAX_PICK_LIST_ITEMS, s_pickList.Count - MAX_PICK_LIST_ITEMS);
        }

        internal static void LoadDialogStates()
        {
            s_pickList.Clear();
            // Empty lines are skipped and lines past the eighth kept entry are ignored; file order
            // is kept and duplicates are not removed here.
            if (File.Exists(OptionsFile))
                foreach (string stLine in File.ReadAllLines(OptionsFile))
                    if (stLine.Length > 0 && s_pickList.Count < MAX_PICK_LIST_ITEMS)
                        s_pickList.Add(stLine);
        }

        internal static void SaveDialogStates()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(OptionsFile));
            File.WriteAllLines(OptionsFile, s_pickList);
        }
    }
}
