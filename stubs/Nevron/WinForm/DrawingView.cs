// Stand-in for the diagram library (Nevron.Diagram.WinForm): the view that shows a drawing
// document. It draws each shape of the active layer as a plain box with its text and each
// connector as a line (GDI+); a click selects a shape, a drag moves it (gluing its ports as a drop does), a double click is reported; a library master dropped on it is inserted as copies.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Nevron.Diagram.Batches;
using Nevron.Dom;
using Nevron.GraphicsCore;

namespace Nevron.Diagram.WinForm
{
    public delegate NContextMenu BuildContextMenuDelegate(object element);

    public class NSelection
    {
        private readonly NView _view;

        internal NSelection(NView view)
        {
            _view = view;
        }

        public NNodeList Nodes { get; } = new NNodeList();

        public int NodesCount => Nodes.Count;

        public INNode FirstNode => Nodes.OfType<INNode>().FirstOrDefault();

        /// <summary>Selects the given nodes (and only them).</summary>
        public void MultiSelect(NNodeList nodes)
        {
            DeselectAll();
            foreach (INNode node in nodes)
            {
                Nodes.Add(node);
                _view.EventSinkService.OnNodeSelected(node);
            }
            _view.Invalidate();
        }

        public void SingleSelect(INNode node)
        {
            DeselectAll();
            Nodes.Add(node);
            _view.EventSinkService.OnNodeSelected(node);
            _view.Invalidate();
        }

        public void Deselect(INNode node)
        {
            if (Nodes.Contains(node))
            {
                Nodes.Remove(node);
                _view.EventSinkService.OnNodeDeselected(node);
                _view.Invalidate();
            }
        }

        public void DeselectAll()
        {
            foreach (INNode node in Nodes.OfType<INNode>().ToList())
            {
                Deselect(node);
            }
        }
    }

    public class NScrollbar
    {
        public int Minimum { get; set; } = -1000;

        public int SmallChange { get; set; } = 10;
    }

    public class NGlobalVisibility
    {
        public bool ShowGuidelines { get; set; }

        public bool ShowShadows { get; set; }

        public bool ShowPorts { get; set; } = true;

        public bool ShowArrowheads { get; set; }
    }

    public enum CompassDirection
    {
        North,
        East,
        South,
        West
    }

    /// <summary>The view of a drawing document.</summary>
    public class NDrawingView : NView
    {
    }

    public class NView : Control
    {
        private NDrawingDocument _document;
        private NShape _dragged;
        private Point _dragStart;
        private NPointF _dragOrigin;
        private NShape _hovered;
        private PointF _scroll;

        public NView()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            Selection = new NSelection(this);
            Controller = new NController();
            EventSinkService = new NEventSinkService();
        }

        public Control Control => this;

        public NDrawingDocument Document
        {
            get { return _document; }
            set
            {
                _document?.RemoveView(this);
                _document = value;
                _document?.AddView(this);
                Invalidate();
            }
        }

        public NSelection Selection { get; }

        public NController Controller { get; }

        public NEventSinkService EventSinkService { get; }

        public NGlobalVisibility GlobalVisibility { get; } = new NGlobalVisibility();

        public NScrollbar HorzScrollbar { get; } = new NScrollbar();

        public NScrollbar VertScrollbar { get; } = new NScrollbar();

        public bool ShowMessages { get; set; }

        /// <summary>
        /// In this stub, Grid and both rulers hold only a Visible flag, and OnPaint never reads it.
        /// So the stub draws no grid or rulers even when they are set visible, unlike the library's
        /// view, which draws them.
        /// </summary>
        public NVisibleElement Grid { get; } = new NVisibleElement();

        public NVisibleElement HorizontalRuler { get; } = new NVisibleElement();

        public NVisibleElement VerticalRuler { get; } = new NVisibleElement();

        /// <summary>
        /// In this stub, SnapTo.Grid is stored but never read, so a drag moves a shape by the exact
        /// mouse offset. The library's view snaps moved shapes to the grid when grid snapping is
        /// on.
        /// </summary>
        public NSnapManager SnapManager { get; } = new NSnapManager();

        public NTrackersManager TrackersManager { get; } = new NTrackersManager();

        /// <summary>The scale the document is drawn at.</summary>
        public float ScaleX { get; private set; } = 1f;

        /// <summary>Draws the document at the given scale.</summary>
        public void Zoom(float scale)
        {
            ScaleX = scale;
            Invalidate();
        }

        /// <summary>Raised (through the view's event sink) when a node leaves the selection.</summary>
        public event NodeEventHandler NodeDeselected
        {
            add { EventSinkService.NodeDeselected += value; }
            remove { EventSinkService.NodeDeselected -= value; }
        }

        public NBinaryState DesignTimeState { get; set; }

        public BuildContextMenuDelegate DelegateBuildContextMenu { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void ScrollInDirection(CompassDirection direction, int steps)
        {
            switch (direction)
            {
                case CompassDirection.North: _scroll.Y += steps; break;
                case CompassDirection.South: _scroll.Y -= steps; break;
                case CompassDirection.West: _scroll.X += steps; break;
                case CompassDirection.East: _scroll.X -= steps; break;
            }
            Invalidate();
        }

        /// <summary>Scrolls so the drawing starts at the view's corner.</summary>
        public void Fit()
        {
            var shapes = Shapes.ToList();
            _scroll = shapes.Count == 0 ? PointF.Empty : new PointF(-shapes.Min(s => s.Location.X), -shapes.Min(s => s.Location.Y));
            Invalidate();
        }

        public NPointF GetMousePositionInDevice()
        {
            Point point = PointToClient(MousePosition);
            return new NPointF(point.X, point.Y);
        }

        public bool CanCopy(NNodeList nodes) => nodes.OfType<NShape>().Any(s => !s.Protection.Copy);

        public bool CanCut(NNodeList nodes) => nodes.OfType<NShape>().Any(s => !s.Protection.Copy && !s.Protection.Delete);

        public bool CanPaste() => Clipboard.GetDataObject()?.GetData(NDrawingDataObject.Format) is NDrawingDataObject;

        public void Copy(NNodeList nodes)
        {
            NDrawingDataObject.SetOnClipboard(new NDrawingDataObject(Document, nodes));
        }

        public virtual NTransactionResult Cut(NNodeList elements)
        {
            var result = new NTransactionResult(NDR.TransactionCut);
            if (!CanCut(elements))
            {
                result.Status = TransactionResultStatus.Canceled;
                return result;
            }
            Document.StartTransaction(NDR.TransactionCut);
            NDrawingDataObject.SetOnClipboard(new NDrawingDataObject(Document, elements));
            result.Combine(new NBatchDelete(Document, elements).Delete(false), false);
            Document.Commit();
            return result;
        }

        /// <summary>Inserts copies of the clipboard's elements into the active layer, offset a little.</summary>
        public void Paste()
        {
            var data = Clipboard.GetDataObject()?.GetData(NDrawingDataObject.Format) as NDrawingDataObject;
            if (data?.Elements == null)
            {
                return;
            }
            Document.StartTransaction("Paste");
            foreach (NDiagramElement element in data.Copies())
            {
                if (element is NShape shape)
                {
                    shape.Location = new NPointF(shape.Location.X + 20, shape.Location.Y + 20);
                }
                Document.ActiveLayer.AddChild(element);
            }
            Document.Commit();
        }

        private IEnumerable<NShape> Shapes => Document == null ? Enumerable.Empty<NShape>() : Document.ActiveLayer.OfType<NShape>();

        private NShape ShapeAt(Point point)
        {
            var at = new PointF((point.X - _scroll.X) / ScaleX, (point.Y - _scroll.Y) / ScaleX);
            return Shapes.Where(s => !(s is NRoutableConnector)).OrderByDescending(s => s.ZOrder).FirstOrDefault(s => s.Bounds.Contains(at));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.TranslateTransform(_scroll.X, _scroll.Y);
            e.Graphics.ScaleTransform(ScaleX, ScaleX);
            foreach (NShape shape in Shapes.OrderBy(s => s is NRoutableConnector).ThenBy(s => s.ZOrder))
            {
                shape.Paint(e.Graphics, Selection.Nodes.Contains(shape));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            NShape shape = ShapeAt(e.Location);
            if (shape == null)
            {
                Selection.DeselectAll();
                return;
            }
            if (!Selection.Nodes.Contains(shape))
            {
                Selection.SingleSelect(shape);
            }
            if (e.Button == MouseButtons.Right)
            {
                // In this stub, the menu the delegate builds is discarded and never shown, whereas
                // the library's view displays the built context menu.
                DelegateBuildContextMenu?.Invoke(shape);
                return;
            }
            _dragged = shape;
            _dragStart = e.Location;
            _dragOrigin = shape.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            NShape shape = ShapeAt(e.Location);
            if (shape != _hovered)
            {
                if (_hovered != null)
                {
                    Document?.EventSinkService.OnNodeMouseLeave(_hovered);
                }
                _hovered = shape;
                if (shape != null)
                {
                    Document?.EventSinkService.OnNodeMouseEnter(shape);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_dragged != null && e.Location != _dragStart)
            {
                float dx = _dragged.Protection.MoveX ? 0 : (e.X - _dragStart.X) / ScaleX;
                float dy = _dragged.Protection.MoveY ? 0 : (e.Y - _dragStart.Y) / ScaleX;
                if (dx != 0 || dy != 0)
                {
                    // moved in one transaction; a free outward port brought near another shape's inward port is glued to it, as on a drop
                    Document.StartTransaction("Move");
                    _dragged.Location = new NPointF(_dragOrigin.X + dx, _dragOrigin.Y + dy);
                    Glue(_dragged);
                    Document.Commit();
                }
            }
            _dragged = null;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            NShape shape = ShapeAt(e.Location);
            if (shape != null)
            {
                Document?.EventSinkService.OnNodeDoubleClick(shape);
            }
        }

        /// <summary>A master dragged from a library is taken where the drop target tool is on.</summary>
        protected override void OnDragEnter(DragEventArgs e)
        {
            base.OnDragEnter(e);
            if (e.Data.GetDataPresent(typeof(Nevron.UI.WinForm.Controls.NMaster)) && Controller.Tools.GetToolByName(NDWFR.ToolLibraryDropTarget).Enabled)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            var master = e.Data.GetData(typeof(Nevron.UI.WinForm.Controls.NMaster)) as Nevron.UI.WinForm.Controls.NMaster;
            if (master != null)
            {
                Point point = PointToClient(new Point(e.X, e.Y));
                Drop(master, new NPointF((point.X - _scroll.X) / ScaleX, (point.Y - _scroll.Y) / ScaleX));
            }
        }

        /// <summary>Inserts copies of the master's elements into the active layer at the point, in one transaction.</summary>
        public void Drop(Nevron.UI.WinForm.Controls.NMaster master, NPointF location)
        {
            var elements = new NNodeList();
            foreach (INNode element in master)
            {
                elements.Add(element);
            }
            Document.StartTransaction("Drop");
            foreach (NDiagramElement element in new NDrawingDataObject(Document, elements).Copies())
            {
                if (element is NShape shape)
                {
                    shape.Location = location;
                }
                Document.ActiveLayer.AddChild(element);
                if (element is NShape dropped)
                {
                    Glue(dropped);
                }
            }
            Document.Commit();
        }

        /// <summary>How near (in document units) a dropped shape's outward port must come to another shape's inward port to be glued to it.</summary>
        public float GlueDistance { get; set; } = 10f;

        /// <summary>
        /// Glues each free outward port of a dropped shape to the nearest inward port of another
        /// shape within the glue distance, moving the shape so the two meet.
        /// </summary>
        private void Glue(NShape dropped)
        {
            foreach (NPort port in dropped.Ports.OfType<NPort>().Where(p => p.IsOutward && p.InwardPort == null).ToList())
            {
                NPointF at = port.Location;
                NPort target = Shapes.Where(s => s != dropped).SelectMany(s => s.Ports.OfType<NPort>())
                    .Where(p => p.Type != PortType.Outward && Distance(p.Location, at) <= GlueDistance)
                    .OrderBy(p => Distance(p.Location, at)).FirstOrDefault();
                if (target != null)
                {
                    port.Connect(target);
                }
            }
        }

        private static float Distance(NPointF a, NPointF b) => (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            Document?.EventSinkService.OnNodeKeyUp(Selection.FirstNode, e);
        }
    }

    public class NVisibleElement
    {
        public bool Visible { get; set; }
    }

    public class NSnapTo
    {
        public bool Grid { get; set; }
    }

    public class NSnapManager
    {
        public NSnapTo SnapTo { get; } = new NSnapTo();
    }

    /// <summary>Which trackers the view shows around a selected shape.</summary>
    public class NTrackersManager
    {
        public bool ShowRotatatedBoundsTrackers { get; set; } = true;

        public bool ShowRotationTrackers { get; set; } = true;

        public bool ShowPinPointTrackers { get; set; } = true;
    }

    /// <summary>The view's controller with its tools.</summary>
    public class NController
    {
        public NToolCollection Tools { get; } = new NToolCollection();
    }

    public class NToolCollection
    {
        private readonly List<NTool> _tools = new List<NTool>
        {
            new NMoveTool(),
            new NCreateConnectorTool(),
            new NTool(NDWFR.ToolKeyboard),
            new NTool(NDWFR.ToolLibraryDropTarget)
        };

        public NTool GetToolByName(string name) => _tools.FirstOrDefault(t => t.Name == name);

        public void DisableTools(params string[] names)
        {
            foreach (NTool tool in _tools.Where(t => names.Contains(t.Name)))
            {
                tool.Enabled = false;
            }
        }
    }

    public class NTool
    {
        public NTool(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool Enabled { get; set; } = true;
    }

    public class NMoveTool : NTool
    {
        public NMoveTool() : base(NDWFR.ToolMove)
        {
        }

        public bool AllowDuplication { get; set; } = true;
    }

    public class NCreateConnectorTool : NTool
    {
        public NCreateConnectorTool() : base(NDWFR.ToolCreateConnector)
        {
        }

        public ConnectorType ConnectorType { get; set; }

        public bool AllowCreateDisconnected { get; set; }

        public Keys AbortKey { get; set; }

        public bool SelectNewElement { get; set; } = true;
    }

    /// <summary>Names of the view's tools.</summary>
    public static class NDWFR
    {
        public const string ToolMove = "Move";
        public const string ToolCreateConnector = "Create Connector";
        public const string ToolKeyboard = "Keyboard";
        public const string ToolLibraryDropTarget = "Library Drop Target";
    }

    /// <summary>The menu the view shows for an element; the program builds its own.</summary>
    public class NContextMenu : ContextMenu
    {
    }

    /// <summary>
    /// Drawing elements on the clipboard. What is put there is serialized with the elements, so
    /// each paste gives new copies.
    /// </summary>
    [Serializable]
    public class NDrawingDataObject
    {
        public const string Format = "Drawing Data Object";
        private readonly byte[] _serialized;

        public NDrawingDataObject(NDocument document, NNodeList elements)
        {
            Elements = elements.OfType<INDiagramElement>().ToArray();
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, Elements);
                _serialized = stream.ToArray();
            }
        }

        public INDiagramElement[] Elements { get; }

        internal IEnumerable<NDiagramElement> Copies()
        {
            using (var stream = new MemoryStream(_serialized))
            {
                foreach (NDiagramElement element in (INDiagramElement[])new BinaryFormatter().Deserialize(stream))
                {
                    element.UniqueId = Guid.NewGuid();
                    // a copy's ports and plugs are its own, not the original's
                    foreach (NDiagramElement point in element.Descendants(null, -1).OfType<NConnectionPoint>())
                    {
                        point.UniqueId = Guid.NewGuid();
                    }
                    yield return element;
                }
            }
        }

        public static void SetOnClipboard(NDrawingDataObject data)
        {
            var dataObject = new DataObject();
            dataObject.SetData(Format, data);
            Clipboard.SetDataObject(dataObject);
        }
    }

    /// <summary>Suspends and resumes the drawing of a control.</summary>
    public static class NControlHelper
    {
        public static void BeginUpdate(Control control) => control.SuspendLayout();

        public static void EndUpdate(Control control, bool refresh)
        {
            control.ResumeLayout();
            if (refresh)
            {
                control.Invalidate();
            }
        }
    }
}
