// Stand-in for the host platform: the editors the frame has open, as the visualisation plug-ins see them.
using System.Linq;

namespace PELTELOR.ElreVia.Core.Views
{
    public interface IEditorManager
    {
        IEditor[] GetEditors();

        /// <summary>Has every open editor write its changes to its object.</summary>
        void SaveAllEditors(bool bCommit);
    }

    /// <summary>The editors of the editor views open in the frame.</summary>
    public class EditorManager : IEditorManager
    {
        private readonly IFrame _frame;

        public EditorManager(IFrame frame)
        {
            _frame = frame;
        }

        public IEditor[] GetEditors() => _frame.GetEditorViews().Select(v => v.Editor).Where(e => e != null).ToArray();

        public void SaveAllEditors(bool bCommit)
        {
            foreach (IEditor editor in GetEditors())
                editor.Save(bCommit);
        }
    }
}
