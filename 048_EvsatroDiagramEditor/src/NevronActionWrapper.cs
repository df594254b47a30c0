using Nevron.Diagram;
using Nevron.Dom;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using System;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// Wraps one Nevron operation so the host's undo stack can undo and redo it against the
    /// diagram's history service.
    /// </summary>
    [TypeGuid("{10fb47e9-18a1-44bf-9b21-1a457a6ad50f}")]
    public class NevronActionWrapper : IUndoableAction
    {
        public NevronActionWrapper(NOperation operation, NDocumentHistoryService historyService)
        {
            _nevronOperation = operation;
            _nevronHistoryService = historyService;
        }

        public virtual string Description
        {
            get { return _nevronOperation.Description; }
        }

        /// <summary>
        /// Returns the Guid of the removed object (e.g. shape) of the Nevron operation.
        /// If there was no object deleted, this ID can't be resolved and an empty Guid will be returned.
        /// </summary>
        public Guid RemovedElementId
        {
            get { return FindRemovedElementId(_nevronOperation); }
        }

        protected NDocumentHistoryService HistoryService
        {
            get { return _nevronHistoryService; }
            set { _nevronHistoryService = value; }
        }

        /// <summary>
        /// Each Nevron operation stays a separate undo step.
        /// </summary>
        public bool Merge(IUndoableAction action)
        {
            // Do not merge
            return false;
        }

        public virtual object Redo()
        {
            try
            {
                // Errors from Nevron are swallowed so the host's undo stack keeps going; the views
                // are still refreshed afterwards.
                _nevronOperation.Redo(_nevronHistoryService);
            }
            catch
            {
            }
            return FinalizeOperation();
        }

        public virtual object Undo()
        {
            try
            {
                _nevronOperation.Undo(_nevronHistoryService);
            }
            catch
            {
            }
            return FinalizeOperation();
        }

        /// <summary>
        ///  Determines whether this action belongs to the still existing document
        /// </summary>
        /// <param name="document">document to be checked</param>
        /// <returns>true if this action affects the still existing document</returns>
        public bool BelongsToDocument(NDocument document)
        {
            // Compares unique ids, so an action whose document was closed and replaced does not
            // match the new one.
            return _nevronHistoryService.Document.UniqueId.Equals(document.UniqueId);
        }

        protected object FinalizeOperation()
        {
            _nevronHistoryService.Document.SmartRefreshAllViews();
            // The host only gets a fixed 0 back, never any result from Nevron.
            return 0;
        }

        private Guid FindRemovedElementId(NOperation op)
        {
            // Searches transactions depth first and returns the first removed element found, so a
            // transaction removing several shapes reports only one.
            if (op is NRemoveElementOperation removeOp)
                return ((INUniquelyIdentifiable)removeOp.ElementCopy).UniqueId;
            else if (op is NTransaction opTrans)
            {
                foreach (NOperation childOp in opTrans.Operations)
                {
                    Guid id = FindRemovedElementId(childOp);
                    if (!id.Equals(Guid.Empty))
                        return id;
                }
            }

            return Guid.Empty;
        }

        private NDocumentHistoryService _nevronHistoryService;
        private NOperation _nevronOperation;
    }
}
