/*
 * Adapts a diagram library operation and its document history service to the host's undo stack.
 * Undo and Redo replay the operation against the history service, then refresh every view of that
 * document. Also exposes the id of an element that the operation removes, and whether the action
 * belongs to a given document.
 */
using System;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using CodeBase;
using Nevron.Diagram;
using Nevron.Dom;
using Nevron.Collections;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{10fb47e9-18a1-44bf-9b21-1a457a6ad50f}")]
    public class NevronActionWrapper : IUndoableAction
    {
        private NDocumentHistoryService _nevronHistoryService;
        private NOperation _nevronOperation;

        public NevronActionWrapper(NOperation operation, NDocumentHistoryService historyService)
        {
            _nevronOperation = operation;
            _nevronHistoryService = historyService;
        }

        #region IAction Members

        public virtual string Description
        {
            get { return _nevronOperation.Description; }
        }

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
        /// Returning false keeps each wrapped operation as a separate undo step.
        /// </summary>
        public bool Merge(IUndoableAction action)
        {
            return false;
        }

        public virtual object Redo()
        {
            try
            {
                // Exceptions are swallowed, so the views are refreshed even when replaying fails.
                _nevronOperation.Redo(_nevronHistoryService);
            }
            catch { }

            return FinalizeOperation();
        }

        public virtual object Undo()
        {
            try
            {
                _nevronOperation.Undo(_nevronHistoryService);
            }
            catch { }

            return FinalizeOperation();
        }

        public bool BelongsToDocument(NDocument document)
        {
            return _nevronHistoryService.Document.UniqueId.Equals(document.UniqueId);
        }

        #endregion

        /// <summary>
        /// Shared by Undo and Redo; redraws all views of the history service's document and returns
        /// 0 as the action result.
        /// </summary>
        protected object FinalizeOperation()
        {
            _nevronHistoryService.Document.SmartRefreshAllViews();

            return 0;
        }

        /// <summary>
        /// Depth-first search: a remove operation yields its element copy's id, and a transaction
        /// is searched child by child with the first non-empty id winning. Guid.Empty is returned
        /// when nothing is removed.
        /// </summary>
        private Guid FindRemovedElementId(NOperation op)
        {
            NRemoveElementOperation rmOp = op as NRemoveElementOperation;
            if (rmOp != null)
            {
                return rmOp.ElementCopy.UniqueId;
            }

            NTransaction tr = op as NTransaction;
            if (tr != null)
            {
                foreach (NOperation childOp in tr.Operations)
                {
                    Guid rmId = FindRemovedElementId(childOp);
                    if (!rmId.Equals(Guid.Empty))
                    {
                        return rmId;
                    }
                }
            }

            return Guid.Empty;
        }
    }
}
