using System;
using _3S.ElreVia.Core.Objects;

namespace CodeObject
{
    /// <summary>
    /// Routes the completed transactions of the primary project's structure to its listeners
    /// (the event manager follows the primary project as it switches).
    /// </summary>
    public class ProjectStructureEventsRouter
    {
        public event EventHandler<PSChangedEventArgs> TransactionCompleted
        {
            add { CdsObjectsHelper.AP.Deps.EventMgr.TransactionCompleted += value; }
            remove { CdsObjectsHelper.AP.Deps.EventMgr.TransactionCompleted -= value; }
        }
    }
}
