using System.Collections.Generic;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The visualisation symbol libraries offered to the project, each to be selected or not: written
    /// from its callers, the visualisation's "add object" page, which initializes it when it loads,
    /// shows it only where it has libraries to offer and hands the selection to the library manager
    /// (Common.MergeSymbolLibrarysInLibraryManager), and the editor's bag, which asks for it by its
    /// id. No file of this build says which installed libraries are visualisation symbol libraries,
    /// so it offers none and stays hidden.
    /// </summary>
    [TypeGuid("{2240B4A0-D378-48BC-925D-51ACE6112A84}")]
    public class AvailableSymbolLibrariesControl : UserControl, IAvailableSymbolLibrariesControl
    {
        private readonly CheckedListBox _libraries = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        private readonly List<ISymbolLibraryInfo> _infos = new List<ISymbolLibraryInfo>();

        public AvailableSymbolLibrariesControl()
        {
            Controls.Add(_libraries);
            _libraries.ItemCheck += (s, e) => _infos[e.Index].Selected = e.NewValue == CheckState.Checked;
        }

        /// <summary>
        /// Fills the list with the offered libraries, their selection as the library manager and the
        /// stored configuration have it; with bStore the selection made here is what the caller
        /// stores later.
        /// </summary>
        public void Initialize(bool bStore)
        {
            _libraries.Items.Clear();
            Common.MergeSymbolLibrarysInLibraryManager(_infos, bStore);
            foreach (ISymbolLibraryInfo info in _infos)
            {
                _libraries.Items.Add(info.SymbolLibrary.DisplayName, info.Selected);
            }
        }

        /// <summary>Whether there are libraries to offer.</summary>
        public bool ShowControl
        {
            get { return _infos.Count > 0; }
        }

        /// <summary>The offered libraries with their selection.</summary>
        public IEnumerable<ISymbolLibraryInfo> VisuSymbolLibraryInfos
        {
            get { return _infos; }
        }
    }
}
