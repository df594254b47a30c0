// Stand-in for the diagram library (Nevron.Diagram): the document that holds the drawing's layer,
// records what is done to its elements in its history, and tells its views and event sinks.
using System;
using System.Collections.Generic;
using System.Linq;
using Nevron.Diagram.WinForm;
using Nevron.Dom;
using Nevron.GraphicsCore;

namespace Nevron.Diagram
{
    [Serializable]
    public class NDocument : NDiagramElement
    {
        [NonSerialized]
        private readonly List<NView> _views = new List<NView>();
        private int _initCount;

        public NDocument()
        {
            HistoryService = new NDocumentHistoryService(this);
            EventSinkService = new NEventSinkService();
        }

        public NDocumentHistoryService HistoryService { get; }

        public NEventSinkService EventSinkService { get; }

        public NBinaryState DesignTimeState { get; set; }

        public void BeginInit() => _initCount++;

        public void EndInit() => _initCount = Math.Max(0, _initCount - 1);

        public void StartTransaction(string description) => HistoryService.StartTransaction(description);

        public void Commit() => HistoryService.Commit();

        public void Rollback() => HistoryService.Rollback();

        public virtual INElement GetElementFromUniqueId(Guid uid)
        {
            return UniqueId == uid ? this : GetDescendantFromUniqueId(uid, -1);
        }

        internal void AddView(NView view) => _views.Add(view);

        internal void RemoveView(NView view) => _views.Remove(view);

        public void UpdateAllViews() => _views.ForEach(v => v.Invalidate());

        public void RefreshAllViews() => _views.ForEach(v => v.Refresh());

        public void SmartRefreshAllViews() => UpdateAllViews();

        internal void ElementInserted(NDiagramElementCollection parent, NDiagramElement element)
        {
            HistoryService.Record(new NInsertElementOperation(parent, element));
            EventSinkService.OnNodeInserted(element);
            UpdateAllViews();
        }

        internal void ElementRemoved(NDiagramElementCollection parent, NDiagramElement element, int index)
        {
            HistoryService.Record(new NRemoveElementOperation(parent, element, index));
            EventSinkService.OnNodeRemoved(element);
            UpdateAllViews();
        }

        internal void PropertyChanged(NShape shape, string propertyName, object oldValue)
        {
            HistoryService.Record(new NElementPropertyChangeOperation(NDR.HistoryOperationPropertyChange, shape, propertyName) { PropertyValueCopy = oldValue });
            EventSinkService.OnNodeBoundsChanged(shape);
            UpdateAllViews();
        }
    }

    public class NDocumentSettings
    {
        public float MaxZoomFactor { get; set; } = 1;

        public float MinZoomFactor { get; set; } = 1;
    }

    /// <summary>A drawing: one active layer of shapes and connectors.</summary>
    [Serializable]
    public class NDrawingDocument : NDocument
    {
        public NDrawingDocument()
        {
            ActiveLayer = new NLayer { ParentNode = this };
        }

        public NLayer ActiveLayer { get; }

        public NDocumentSettings Settings { get; } = new NDocumentSettings();

        /// <summary>Which way the drawing's bounds follow its content.</summary>
        public AutoBoundsMode AutoBoundsMode { get; set; }

        protected internal override IEnumerable<NDiagramElement> Children => new NDiagramElement[] { ActiveLayer };
    }

    public enum AutoBoundsMode
    {
        None,
        Both
    }

    /// <summary>The document's history: operations on its elements, undone and redone against it.</summary>
    public class NDocumentHistoryService : NHistoryService
    {
        public NDocumentHistoryService(NDocument document)
        {
            Document = document;
        }

        public NDocument Document { get; }
    }

    /// <summary>An element added to a collection; undoing takes it out again.</summary>
    public class NInsertElementOperation : NOperation
    {
        private readonly NDiagramElementCollection _parent;

        public NInsertElementOperation(NDiagramElementCollection parent, NDiagramElement element) : base(NDR.HistoryOperationInsertElement)
        {
            _parent = parent;
            ElementCopy = element;
        }

        public NDiagramElement ElementCopy { get; }

        public override void Undo(NHistoryService historyService) => historyService.Replay(true, () => _parent.RemoveChild(ElementCopy));

        public override void Redo(NHistoryService historyService) => historyService.Replay(false, () => _parent.AddChild(ElementCopy));
    }

    /// <summary>An element taken out of a collection; undoing puts it back where it was.</summary>
    public class NRemoveElementOperation : NOperation
    {
        private readonly NDiagramElementCollection _parent;
        private readonly int _index;

        public NRemoveElementOperation(NDiagramElementCollection parent, NDiagramElement element, int index) : base(NDR.HistoryOperationRemoveElement)
        {
            _parent = parent;
            _index = index;
            ElementCopy = element;
        }

        public NDiagramElement ElementCopy { get; }

        public override void Undo(NHistoryService historyService) => historyService.Replay(true, () => _parent.InsertChild(_index, ElementCopy, true));

        public override void Redo(NHistoryService historyService) => historyService.Replay(false, () => _parent.RemoveChild(ElementCopy));
    }

    /// <summary>A property of an element changed; undoing sets the value it had before.</summary>
    public class NElementPropertyChangeOperation : NOperation
    {
        private readonly NDiagramElement _element;
        private object _redoValue;

        public NElementPropertyChangeOperation(string description, NDiagramElement element, string propertyName) : base(description)
        {
            _element = element;
            ElementUniqueId = element.UniqueId;
            PropertyName = propertyName;
        }

        public Guid ElementUniqueId { get; }

        public string PropertyName { get; }

        /// <summary>The value the property had before the change.</summary>
        public object PropertyValueCopy { get; set; }

        public override void Undo(NHistoryService historyService)
        {
            var property = _element.GetType().GetProperty(PropertyName);
            _redoValue = property.GetValue(_element);
            property.SetValue(_element, PropertyValueCopy);
        }

        public override void Redo(NHistoryService historyService)
        {
            _element.GetType().GetProperty(PropertyName).SetValue(_element, _redoValue);
        }
    }

    /// <summary>Names of the library's transactions, history operations.</summary>
    public static class NDR
    {
        public const string TransactionCut = "Cut";
        public const string TransactionInsertElements = "Insert Elements";
        public const string HistoryOperationInsertElement = "Insert Element";
        public const string HistoryOperationRemoveElement = "Remove Element";
        public const string HistoryOperationPropertyChange = "Property Change";
        public const string HistoryOperationDisconnectElements = "Disconnect Elements";
    }

    public enum TransactionResultStatus
    {
        Succeeded,
        Canceled,
        Failed
    }

    /// <summary>The outcome of a transaction the view ran (cut, paste, delete), with its errors.</summary>
    public class NTransactionResult
    {
        public NTransactionResult(string description)
        {
            Description = description;
        }

        public string Description { get; }

        public TransactionResultStatus Status { get; set; }

        public List<Exception> Errors { get; } = new List<Exception>();

        public void LogError(Exception exception) => Errors.Add(exception);

        /// <summary>Takes over the other result's errors, and its status where it did not succeed.</summary>
        public void Combine(NTransactionResult other, bool combineStatus)
        {
            Errors.AddRange(other.Errors);
            if (combineStatus || other.Status != TransactionResultStatus.Succeeded)
            {
                Status = other.Status;
            }
        }
    }

    /// <summary>Design-time state the forms designer stores in a resource; kept as it is.</summary>
    [Serializable]
    public class NBinaryState
    {
        public byte[] Data { get; set; }
    }
}
