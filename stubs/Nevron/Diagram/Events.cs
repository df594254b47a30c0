// Stand-in for the diagram library (Nevron.Diagram): the events a document and a view raise
// about their nodes and connections; paused, they raise none.
using System;
using System.Windows.Forms;
using Nevron.Dom;

namespace Nevron.Diagram
{
    public class NNodeViewEventArgs : NNodeEventArgs
    {
        public NNodeViewEventArgs(INNode node) : base(node)
        {
        }

        public bool Processed { get; set; }

        public bool Handled { get; set; }
    }

    public class NNodeKeyEventArgs : NNodeEventArgs
    {
        public NNodeKeyEventArgs(INNode node, KeyEventArgs keyEventArgs) : base(node)
        {
            KeyEventArgs = keyEventArgs;
        }

        public KeyEventArgs KeyEventArgs { get; }

        public Keys KeyCode => KeyEventArgs.KeyCode;

        public bool Alt => KeyEventArgs.Alt;

        public bool Control => KeyEventArgs.Control;

        public bool Shift => KeyEventArgs.Shift;

        public bool Processed { get; set; }

        public bool Handled { get; set; }
    }

    public class NConnectionEventArgs : EventArgs
    {
        public NConnectionEventArgs(NDocument document, Guid uniqueId1, Guid uniqueId2)
        {
            Document = document;
            UniqueId1 = uniqueId1;
            UniqueId2 = uniqueId2;
        }

        public NDocument Document { get; }

        /// <summary>The inward side.</summary>
        public Guid UniqueId1 { get; }

        /// <summary>The outward side.</summary>
        public Guid UniqueId2 { get; }
    }

    public class NConnectionCancelEventArgs : NConnectionEventArgs
    {
        public NConnectionCancelEventArgs(NDocument document, Guid uniqueId1, Guid uniqueId2) : base(document, uniqueId1, uniqueId2)
        {
        }

        public bool Cancel { get; set; }
    }

    public delegate void NodeViewEventHandler(NNodeViewEventArgs args);

    public delegate void NodeKeyEventHandler(NNodeKeyEventArgs args);

    public delegate void ConnectionEventHandler(NConnectionEventArgs args);

    public delegate void ConnectionCancelEventHandler(NConnectionCancelEventArgs args);

    public class NEventSinkService
    {
        private int _pauseCount;

        public ServiceStatus Status => _pauseCount > 0 ? ServiceStatus.Paused : ServiceStatus.Running;

        public event NodeViewEventHandler NodeDoubleClick;
        public event NodeKeyEventHandler NodeKeyUp;
        public event ChildNodeEventHandler NodeInserted;
        public event ChildNodeEventHandler NodeRemoved;
        public event NodeEventHandler NodeBoundsChanged;
        public event NodeEventHandler NodeSelected;
        public event NodeEventHandler NodeDeselected;
        public event ConnectionCancelEventHandler Connecting;
        public event ConnectionEventHandler Connected;
        public event ConnectionCancelEventHandler Disconnecting;
        public event ConnectionEventHandler Disconnected;
        public event NodeViewEventHandler NodeMouseEnter;
        public event NodeViewEventHandler NodeMouseLeave;

        public void Pause() => _pauseCount++;

        public void Resume() => _pauseCount = Math.Max(0, _pauseCount - 1);

        private bool Running => Status == ServiceStatus.Running;

        internal void OnNodeInserted(INNode child) { if (Running) NodeInserted?.Invoke(new NChildNodeEventArgs(child)); }

        internal void OnNodeRemoved(INNode child) { if (Running) NodeRemoved?.Invoke(new NChildNodeEventArgs(child)); }

        internal void OnNodeBoundsChanged(INNode node) { if (Running) NodeBoundsChanged?.Invoke(new NNodeEventArgs(node)); }

        internal void OnNodeSelected(INNode node) { if (Running) NodeSelected?.Invoke(new NNodeEventArgs(node)); }

        internal void OnNodeDeselected(INNode node) { if (Running) NodeDeselected?.Invoke(new NNodeEventArgs(node)); }

        internal bool OnNodeDoubleClick(INNode node)
        {
            var args = new NNodeViewEventArgs(node);
            if (Running) NodeDoubleClick?.Invoke(args);
            return args.Processed;
        }

        internal void OnNodeKeyUp(INNode node, KeyEventArgs e) { if (Running) NodeKeyUp?.Invoke(new NNodeKeyEventArgs(node, e)); }

        internal void OnNodeMouseEnter(INNode node) { if (Running) NodeMouseEnter?.Invoke(new NNodeViewEventArgs(node)); }

        internal void OnNodeMouseLeave(INNode node) { if (Running) NodeMouseLeave?.Invoke(new NNodeViewEventArgs(node)); }

        internal bool OnConnecting(NDocument document, Guid outward, Guid inward)
        {
            var args = new NConnectionCancelEventArgs(document, outward, inward);
            if (Running) Connecting?.Invoke(args);
            return !args.Cancel;
        }

        internal void OnConnected(NDocument document, Guid outward, Guid inward) { if (Running) Connected?.Invoke(new NConnectionEventArgs(document, outward, inward)); }

        internal bool OnDisconnecting(NDocument document, Guid outward, Guid inward)
        {
            var args = new NConnectionCancelEventArgs(document, outward, inward);
            if (Running) Disconnecting?.Invoke(args);
            return !args.Cancel;
        }

        internal void OnDisconnected(NDocument document, Guid outward, Guid inward) { if (Running) Disconnected?.Invoke(new NConnectionEventArgs(document, outward, inward)); }
    }
}
