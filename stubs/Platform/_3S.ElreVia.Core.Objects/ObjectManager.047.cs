// Stand-in for the host platform: the object manager's undo manager, one for each project.
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        private readonly Dictionary<int, UndoManager> _undoManagers = new Dictionary<int, UndoManager>();

        public IUndoManager GetUndoManager(int projectHandle)
        {
            if (!_undoManagers.TryGetValue(projectHandle, out UndoManager undoManager))
            {
                _undoManagers[projectHandle] = undoManager = new UndoManager();
            }
            return undoManager;
        }
    }
}
