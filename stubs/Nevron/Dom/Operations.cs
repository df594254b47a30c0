// Stand-in for the diagram library (Nevron.Dom): undoable operations and transactions, kept by a
// history service.
using System;
using System.Collections.Generic;

namespace Nevron.Dom
{
    public abstract class NOperation
    {
        protected NOperation(string description)
        {
            Description = description;
        }

        public string Description { get; set; }

        public abstract void Undo(NHistoryService historyService);

        public abstract void Redo(NHistoryService historyService);
    }

    public class NOperationList : List<NOperation>
    {
    }

    /// <summary>Operations recorded together; undone in reverse order and redone in order.</summary>
    public class NTransaction : NOperation
    {
        public NTransaction(string description) : base(description)
        {
        }

        public NOperationList Operations { get; } = new NOperationList();

        public override void Undo(NHistoryService historyService)
        {
            for (int i = Operations.Count - 1; i >= 0; i--)
            {
                Operations[i].Undo(historyService);
            }
        }

        public override void Redo(NHistoryService historyService)
        {
            foreach (NOperation operation in Operations)
            {
                operation.Redo(historyService);
            }
        }
    }

    public class NOperationEventArgs : EventArgs
    {
        public NOperationEventArgs(NOperation operation)
        {
            Operation = operation;
        }

        public NOperation Operation { get; }
    }

    /// <summary>
    /// Records operations into the open transaction (or straight onto the undo stack), and undoes
    /// and redoes them.
    /// </summary>
    public class NHistoryService
    {
        private int _pauseCount;

        public int MaxUndoLevels { get; set; } = 100;

        public NTransactionStack TransactionStack { get; } = new NTransactionStack();

        public NOperationStack UndoStack { get; } = new NOperationStack();

        public NOperationStack RedoStack { get; } = new NOperationStack();

        public bool IsUndoing { get; private set; }

        public bool IsRedoing { get; private set; }

        public bool IsUndoingOrRedoing => IsUndoing || IsRedoing;

        public ServiceStatus Status => _pauseCount > 0 ? ServiceStatus.Paused : ServiceStatus.Running;

        public event EventHandler OperationRecorded;

        public event EventHandler TransactionCommited;

        public void Pause() => _pauseCount++;

        public void Resume() => _pauseCount = Math.Max(0, _pauseCount - 1);

        public void StartTransaction(string description)
        {
            TransactionStack.Push(new NTransaction(description));
        }

        public void Commit()
        {
            NTransaction transaction = TransactionStack.Pop();
            if (transaction.Operations.Count == 0)
            {
                return;
            }
            if (TransactionStack.Count > 0)
            {
                TransactionStack.Peek().Operations.Add(transaction);
                return;
            }
            UndoStack.Add(transaction);
            RedoStack.Clear();
            TransactionCommited?.Invoke(this, new NOperationEventArgs(transaction));
        }

        public void Rollback()
        {
            NTransaction transaction = TransactionStack.Pop();
            IsUndoing = true;
            try
            {
                transaction.Undo(this);
            }
            finally
            {
                IsUndoing = false;
            }
        }

        /// <summary>Keeps an operation that was just done, unless the service is paused or undoing.</summary>
        public void Record(NOperation operation)
        {
            if (Status == ServiceStatus.Paused || IsUndoingOrRedoing)
            {
                return;
            }
            if (TransactionStack.Count > 0)
            {
                TransactionStack.Peek().Operations.Add(operation);
            }
            else
            {
                UndoStack.Add(operation);
                RedoStack.Clear();
            }
            OperationRecorded?.Invoke(this, new NOperationEventArgs(operation));
        }

        /// <summary>
        /// Runs an operation's undo (or redo) with the service undoing (redoing) meanwhile, however
        /// the operation is called (048's undo action calls it itself): nothing it does is recorded,
        /// and the node events it raises come while the service undoes (redoes).
        /// </summary>
        internal void Replay(bool undo, Action action)
        {
            bool undoing = IsUndoing, redoing = IsRedoing;
            IsUndoing = undo;
            IsRedoing = !undo;
            try
            {
                action();
            }
            finally
            {
                IsUndoing = undoing;
                IsRedoing = redoing;
            }
        }

        public void Undo()
        {
            if (UndoStack.Count == 0)
            {
                return;
            }
            NOperation operation = UndoStack.Pop();
            IsUndoing = true;
            try
            {
                operation.Undo(this);
            }
            finally
            {
                IsUndoing = false;
            }
            RedoStack.Add(operation);
        }

        public void Redo()
        {
            if (RedoStack.Count == 0)
            {
                return;
            }
            NOperation operation = RedoStack.Pop();
            IsRedoing = true;
            try
            {
                operation.Redo(this);
            }
            finally
            {
                IsRedoing = false;
            }
            UndoStack.Add(operation);
        }
    }

    /// <summary>The open transactions, innermost on top; Peek gives null when none is open.</summary>
    public class NTransactionStack : List<NTransaction>
    {
        public NTransaction Peek() => Count == 0 ? null : this[Count - 1];

        public void Push(NTransaction transaction) => Add(transaction);

        public NTransaction Pop()
        {
            NTransaction transaction = Peek();
            RemoveAt(Count - 1);
            return transaction;
        }
    }

    /// <summary>A stack of operations that can also be walked and added to like a list.</summary>
    public class NOperationStack : List<NOperation>
    {
        public NOperation Peek() => Count == 0 ? null : this[Count - 1];

        public NOperation Pop()
        {
            NOperation operation = Peek();
            RemoveAt(Count - 1);
            return operation;
        }
    }
}
