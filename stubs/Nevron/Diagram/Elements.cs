// Stand-in for the diagram library (Nevron.Diagram): the elements of a drawing (shapes, groups,
// ports, plugs, connectors) in a tree of element collections, each with a unique id.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Nevron.Dom;
using Nevron.Filters;
using Nevron.GraphicsCore;

namespace Nevron.Diagram
{
    public interface INDiagramElement : INElement
    {
    }

    [Serializable]
    public abstract class NDiagramElement : INDiagramElement
    {
        public Guid UniqueId { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        public object Tag { get; set; }

        /// <summary>Not serialized: a copy is taken without what holds the element (its children get it back when read).</summary>
        [NonSerialized]
        private INNode _parentNode;

        public INNode ParentNode
        {
            get { return _parentNode; }
            internal set { _parentNode = value; }
        }

        [System.Runtime.Serialization.OnDeserialized]
        private void RestoreParents(System.Runtime.Serialization.StreamingContext context)
        {
            foreach (NDiagramElement child in Children)
            {
                child.ParentNode = this;
            }
        }

        /// <summary>The document the element stands in, if any.</summary>
        public NDocument Document
        {
            get
            {
                INNode node = this;
                while (node != null && !(node is NDocument))
                {
                    node = node.ParentNode;
                }
                return node as NDocument;
            }
        }

        /// <summary>The elements under this one (child collections and their members).</summary>
        protected internal virtual IEnumerable<NDiagramElement> Children => Enumerable.Empty<NDiagramElement>();

        /// <summary>The direct child with the name (a shape's "Ports", "Plugs" and a group's "Shapes" are named so), or null.</summary>
        public INNode GetChildByName(string name) => Children.FirstOrDefault(c => c.Name == name);

        public INElement GetDescendantFromUniqueId(Guid uniqueId, int depth)
        {
            foreach (NDiagramElement child in Children)
            {
                if (child.UniqueId == uniqueId)
                {
                    return child;
                }
                if (depth != 0)
                {
                    INElement found = child.GetDescendantFromUniqueId(uniqueId, depth - 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public NNodeList Descendants(INFilter filter, int depth)
        {
            var nodes = new NNodeList();
            foreach (NDiagramElement child in Children)
            {
                if (filter == null || filter.Filter(child))
                {
                    nodes.Add(child);
                }
                if (depth != 0)
                {
                    nodes.AddRange(child.Descendants(filter, depth - 1));
                }
            }
            return nodes;
        }
    }

    /// <summary>A collection of elements that is itself an element (a layer, the ports of a shape).</summary>
    [Serializable]
    public class NDiagramElementCollection : NDiagramElement, IEnumerable
    {
        private readonly List<NDiagramElement> _items = new List<NDiagramElement>();

        public int ChildrenCount => _items.Count;

        protected internal override IEnumerable<NDiagramElement> Children => _items;

        public INNode GetChildAt(int index) => _items[index];

        public virtual void AddChild(INNode node)
        {
            var element = (NDiagramElement)node;
            element.ParentNode = this;
            _items.Add(element);
            Document?.ElementInserted(this, element);
        }

        public virtual void RemoveChild(INNode node)
        {
            var element = (NDiagramElement)node;
            int index = _items.IndexOf(element);
            if (index < 0)
            {
                return;
            }
            _items.RemoveAt(index);
            Document?.ElementRemoved(this, element, index);
            element.ParentNode = null;
        }

        /// <summary>Puts the element at the index; told, the document hears of it as of an added child.</summary>
        internal void InsertChild(int index, NDiagramElement element, bool told = false)
        {
            element.ParentNode = this;
            _items.Insert(Math.Min(index, _items.Count), element);
            if (told)
                Document?.ElementInserted(this, element);
        }

        internal void DetachChild(NDiagramElement element)
        {
            _items.Remove(element);
            element.ParentNode = null;
        }

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    [Serializable]
    public class NLayer : NDiagramElementCollection
    {
        /// <summary>The direct child with the given id, or null.</summary>
        public INElement GetChildFromUniqueId(Guid uniqueId) => Children.FirstOrDefault(c => c.UniqueId == uniqueId);
    }

    [Flags]
    public enum AbilitiesMask
    {
        None = 0,
        Select = 1,
        Copy = 2,
        Delete = 4,
        MoveX = 8,
        MoveY = 16,
        InsertElements = 32,
        ShowTracker = 64,
        // The shape-editing protections (their numbers are this stand-in's; it neither edits nor
        // transforms shapes, so they are only carried).
        Model = 128,
        Transform = 256,
        StyleEdit = 512,
        TextEdit = 1024,
        EditPoints = 4096,
        All = Select | Copy | Delete | MoveX | MoveY | InsertElements
    }

    /// <summary>What the user may do with a shape; true blocks it.</summary>
    [Serializable]
    public struct NAbilities
    {
        public NAbilities(AbilitiesMask mask)
        {
            Copy = (mask & AbilitiesMask.Copy) != 0;
            Delete = (mask & AbilitiesMask.Delete) != 0;
            MoveX = (mask & AbilitiesMask.MoveX) != 0;
            MoveY = (mask & AbilitiesMask.MoveY) != 0;
            Select = (mask & AbilitiesMask.Select) != 0;
            InsertElements = (mask & AbilitiesMask.InsertElements) != 0;
        }

        public bool Select { get; set; }

        public bool InsertElements { get; set; }

        /// <summary>Blocks (or frees) everything at once.</summary>
        public bool All
        {
            get { return Copy && Delete && MoveX && MoveY && Select && InsertElements; }
            set { Copy = Delete = MoveX = MoveY = Select = InsertElements = value; }
        }

        public bool Copy { get; set; }

        public bool Delete { get; set; }

        public bool MoveX { get; set; }

        public bool MoveY { get; set; }
    }

    [Serializable]
    public class NShape : NDiagramElement
    {
        private NPointF _location;

        public NShape()
        {
            Ports = new NPortCollection { ParentNode = this, Name = "Ports" };
            Plugs = new NPlugCollection { ParentNode = this, Name = "Plugs" };
        }

        /// <summary>The top-left corner; a change is kept in the history and reported as moved bounds.</summary>
        public NPointF Location
        {
            get { return _location; }
            set
            {
                NPointF old = _location;
                _location = value;
                (this as NGroup)?.MoveShapes(value.X - old.X, value.Y - old.Y);
                Document?.PropertyChanged(this, nameof(Location), old);
            }
        }

        public float Width { get; set; }

        public float Height { get; set; }

        /// <summary>Moves the shape (and what a group holds) as a part of its group, unrecorded.</summary>
        internal void MoveBy(float dx, float dy)
        {
            _location = new NPointF(_location.X + dx, _location.Y + dy);
            (this as NGroup)?.MoveShapes(dx, dy);
        }

        public NPointF Center
        {
            get { return new NPointF(Location.X + Width / 2, Location.Y + Height / 2); }
            set { Location = new NPointF(value.X - Width / 2, value.Y - Height / 2); }
        }

        public RectangleF Bounds => new RectangleF(Location.X, Location.Y, Width, Height);

        public string Text { get; set; }

        /// <summary>The shape's place among what holds it (0 the back, painted first); set, the shape moves there.</summary>
        public int ZOrder
        {
            get { return (ParentNode as NDiagramElementCollection)?.Children.ToList().IndexOf(this) ?? 0; }
            set
            {
                if (ParentNode is NDiagramElementCollection parent)
                {
                    parent.DetachChild(this);
                    parent.InsertChild(value, this);
                }
            }
        }

        public NAbilities Protection { get; set; }

        public NPortCollection Ports { get; }

        public NPlugCollection Plugs { get; }

        /// <summary>The plug at the start of a cable (null for a shape without plugs).</summary>
        public NStartPlug StartPlug => Plugs.OfType<NStartPlug>().FirstOrDefault();

        /// <summary>The plug at the end of a cable.</summary>
        public NEndPlug EndPlug => Plugs.OfType<NEndPlug>().FirstOrDefault();

        /// <summary>The shape's outward port that is glued to another shape's port, or null.</summary>
        public NPort ConnectedOutwardPort => Ports.OfType<NPort>().FirstOrDefault(p => p.IsOutward && p.InwardPort != null);

        /// <summary>The history of the document the shape stands in.</summary>
        public NDocumentHistoryService HistoryService => Document?.HistoryService;

        protected internal override IEnumerable<NDiagramElement> Children => new NDiagramElement[] { Ports, Plugs };

        /// <summary>The fill, stroke and text styles the shape is drawn with.</summary>
        public NStyle Style { get; } = new NStyle();

        /// <summary>Places the shape in its parent (turned, moved); null leaves it where its bounds say.</summary>
        public NMatrix2DF Transform { get; set; }

        /// <summary>How connectors route around the shape (carried only; the stand-in draws straight lines).</summary>
        public RouteObstacleType RouteObstacleType { get; set; }

        /// <summary>
        /// Creates the shape's element collections. The stand-in's shapes hold their ports and plugs
        /// from the start, so the asked ones are already there.
        /// </summary>
        public void CreateShapeElements(ShapeElementsMask mask)
        {
        }

        /// <summary>
        /// Draws the shape as a box with its text: with its styles where they are set (fill, stroke,
        /// font, alignment), else plainly, through its transform.
        /// </summary>
        public virtual void Paint(Graphics graphics, bool selected)
        {
            RectangleF bounds = Bounds;
            GraphicsState state = graphics.Save();
            if (Transform != null)
            {
                using (Matrix matrix = Transform.ToMatrix())
                {
                    graphics.MultiplyTransform(matrix);
                }
            }
            // A text shape is only its text, unless a fill or stroke is set or it is selected.
            Color plain = this is NTextShape ? Color.Transparent : Color.WhiteSmoke;
            using (Brush brush = Style.FillStyle?.CreateBrush(bounds) ?? new SolidBrush(plain))
            using (Pen pen = selected ? new Pen(Color.Blue, 2) : Style.StrokeStyle?.CreatePen() ?? new Pen(this is NTextShape ? plain : Color.Black, 1))
            {
                graphics.FillRectangle(brush, bounds);
                graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
            string text = Text ?? Name;
            if (!string.IsNullOrEmpty(text))
            {
                NTextStyle textStyle = Style.TextStyle;
                using (var brush = new SolidBrush(textStyle?.Color ?? Color.Black))
                using (StringFormat format = textStyle?.StringFormatStyle.CreateStringFormat() ?? new StringFormat())
                {
                    graphics.DrawString(text, textStyle?.Font ?? SystemFonts.DefaultFont, brush, bounds, format);
                }
            }
            graphics.Restore(state);
            foreach (NPort port in Ports)
            {
                PointF at = port.Location;
                graphics.FillRectangle(Brushes.DarkGray, at.X - 2, at.Y - 2, 4, 4);
            }
        }
    }

    [Serializable]
    public class NRectangleShape : NShape
    {
        public NRectangleShape()
        {
        }

        public NRectangleShape(float x, float y, float width, float height)
        {
            Location = new NPointF(x, y);
            Width = width;
            Height = height;
        }
    }

    [Serializable]
    public class NTextShape : NRectangleShape
    {
        public NTextShape()
        {
        }

        public NTextShape(string text, float x, float y, float width, float height)
            : base(x, y, width, height)
        {
            Text = text;
        }
    }

    /// <summary>How connectors route around a shape.</summary>
    public enum RouteObstacleType
    {
        None,
        BoundingPolygon
    }

    /// <summary>The element collections of a shape (the number of the ports is the one callers cast).</summary>
    [Flags]
    public enum ShapeElementsMask
    {
        None = 0,
        Ports = 2
    }

    /// <summary>A shape made of other shapes (a device with its parts).</summary>
    [Serializable]
    public class NGroup : NShape
    {
        public NGroup()
        {
            Shapes = new NShapeCollection { ParentNode = this, Name = "Shapes" };
        }

        public NShapeCollection Shapes { get; }

        protected internal override IEnumerable<NDiagramElement> Children => base.Children.Concat(new NDiagramElement[] { Shapes });

        /// <summary>Moves the group's shapes along with it (a turned shape through its transform).</summary>
        internal void MoveShapes(float dx, float dy)
        {
            foreach (NShape shape in Shapes)
            {
                if (shape.Transform != null)
                {
                    shape.Transform = shape.Transform.MovedBy(dx, dy);
                    (shape as NGroup)?.MoveShapes(dx, dy);
                }
                else
                {
                    shape.MoveBy(dx, dy);
                }
            }
        }

        public override void Paint(Graphics graphics, bool selected)
        {
            base.Paint(graphics, selected);
            foreach (NShape shape in Shapes)
            {
                shape.Paint(graphics, false);
            }
        }
    }

    [Serializable]
    public class NShapeCollection : NDiagramElementCollection
    {
    }

    [Serializable]
    public class NPortCollection : NDiagramElementCollection
    {
        /// <summary>The id of the default outward port; Guid.Empty takes the first outward port.</summary>
        public Guid DefaultOutwardPortUniqueId { get; set; }

        public NPort DefaultOutwardPort
        {
            get
            {
                NPort[] outward = this.OfType<NPort>().Where(p => p.IsOutward).ToArray();
                return outward.FirstOrDefault(p => p.UniqueId == DefaultOutwardPortUniqueId) ?? outward.FirstOrDefault();
            }
        }
    }

    [Serializable]
    public class NPlugCollection : NDiagramElementCollection
    {
    }
}
