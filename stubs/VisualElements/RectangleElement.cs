// Stand-in for the host's element library: the plain rectangle element (type "VisuFbElemSimple", element
// "Rectangle"). Its settings are its members by path (the position and centre the element creators write,
// "m_StaticPosition.iX" ..., its text "m_StaticTexts.pstText"); the editor's renderer paints it as its rectangle. Its
// property nodes are its position, size and text, its input events' (built and changed through the element plug-in's
// GenericVisualElem, which keeps its input configuration) and its hotkey's (built and changed through its hotkey helpers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualEditor;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElements
{
    public class RectangleElement : GenericVisualElem, IVisualElem7
    {
        internal const string TYPENAME = "VisuFbElemSimple";
        internal const string ELEMENTNAME = "Rectangle";

        private const string X = "m_StaticPosition.iX";
        private const string Y = "m_StaticPosition.iY";
        private const string WIDTH = "m_StaticPosition.iWidth";
        private const string HEIGHT = "m_StaticPosition.iHeight";
        private const string CENTER_X = "m_StaticCenter.iX";
        private const string CENTER_Y = "m_StaticCenter.iY";
        private const string TEXT = "m_StaticTexts.pstText";

        /// <summary>The modify point the mouse took, and where it is now (-1: none).</summary>
        private int _nModifyPoint = -1;
        private Point _ptModify;

        /// <summary>The library's elements that are placed and sized as the rectangle is (a trend's attached elements) are of their own type.</summary>
        private readonly string _stTypeName;
        private readonly string _stElementName;

        public RectangleElement()
            : this(TYPENAME, ELEMENTNAME)
        {
        }

        internal RectangleElement(string stTypeName, string stElementName)
        {
            _stTypeName = stTypeName;
            _stElementName = stElementName;
        }

        public Guid Identification { get; set; }

        public string TypeName
        {
            get { return _stTypeName; }
        }

        public string ElementName
        {
            get { return _stElementName; }
        }

        public ITypeNodeTree DescriptionTree
        {
            get { return new RectangleDescription(this); }
        }

        public bool IsFrame
        {
            get { return false; }
        }

        public string InstanceName { get; set; }

        /// <summary>The input events configured for the element (its input configuration's).</summary>
        public IInputEvent[] InputEvents
        {
            get { return InputConfiguration.InputEvents; }
        }

        public IVisualElemMember GetVisualElemMember(string stMemberId)
        {
            return GetVisualElemMember(stMemberId, false, null);
        }

        public Guid OwningObjectGuid { get; set; }

        public IVisualFrameInfo FrameInformation
        {
            get { return null; }
        }

        public bool Repaint { get; set; }

        public IVisualElemEditState EditState { get; set; }

        public bool Selected { get; set; }

        public IVisualElem[] NestedElements { get; set; }

        public IVisualElemMemberList MemberList
        {
            get { return new Members(this); }
        }

        public IInputEvent[] InternalInputEvents
        {
            get { return new IInputEvent[0]; }
        }

        public event VisualElementChangedHandler ElementChanged;

        public string Text
        {
            get { return GetVisualElemMember(TEXT, false, null)?.Value as string; }
            set { GetVisualElemMember(TEXT, true, null).Value = value; Changed(); }
        }

        /// <summary>The rectangle of the position members; a rectangle has no border beyond it.</summary>
        public void GetRect(ref Rectangle rect, bool bAbsolute, bool bIncludeBorder)
        {
            rect = new Rectangle(Number(X), Number(Y), Number(WIDTH), Number(HEIGHT));
        }

        public void SetRect(int x, int y, int nWidth, int nHeight)
        {
            SetNumber(X, x);
            SetNumber(Y, y);
            SetNumber(WIDTH, nWidth);
            SetNumber(HEIGHT, nHeight);
            UpdateCenter();
            Changed();
        }

        public void Offset(int nX, int nY)
        {
            SetNumber(X, Number(X) + nX);
            SetNumber(Y, Number(Y) + nY);
            SetNumber(CENTER_X, Number(CENTER_X) + nX);
            SetNumber(CENTER_Y, Number(CENTER_Y) + nY);
            Changed();
        }

        /// <summary>
        /// Moves the modify point by the distance from ptFrom to ptTo. The points run clockwise from the top-left
        /// corner: 0 top-left, 1 top, 2 top-right, 3 right, 4 bottom-right, 5 bottom, 6 bottom-left, 7 left.
        /// </summary>
        public void ModifyPoint(int nModifyPoint, Point ptFrom, Point ptTo, Point ptStart, ModifyPointAction action)
        {
            int dx = ptTo.X - ptFrom.X;
            int dy = ptTo.Y - ptFrom.Y;
            Rectangle rect = Rectangle.Empty;
            GetRect(ref rect, true, false);
            int nLeft = rect.Left, nTop = rect.Top, nRight = rect.Right, nBottom = rect.Bottom;
            if (nModifyPoint == 0 || nModifyPoint == 6 || nModifyPoint == 7)
                nLeft += dx;
            if (nModifyPoint >= 2 && nModifyPoint <= 4)
                nRight += dx;
            if (nModifyPoint >= 0 && nModifyPoint <= 2)
                nTop += dy;
            if (nModifyPoint >= 4 && nModifyPoint <= 6)
                nBottom += dy;
            SetRect(nLeft, nTop, nRight - nLeft, nBottom - nTop);
        }

        public void GetModifyPoint(ref int nModifyPoint, ref Point pt)
        {
            nModifyPoint = _nModifyPoint;
            pt = _ptModify;
        }

        /// <summary>A press takes the nearest modify point, a move or the release drags it; the release ends it.</summary>
        public bool HandleMouse(Control editor, MessageType mtType, int x, int y)
        {
            Point pt = new Point(x, y);
            if (mtType == MessageType.LDOWN)
            {
                Point[] points = ModifyPoints();
                _nModifyPoint = Enumerable.Range(0, points.Length).OrderBy(i => Distance(points[i], pt)).First();
            }
            else if (_nModifyPoint >= 0 && (mtType == MessageType.MOVE || mtType == MessageType.LUP))
            {
                ModifyPoint(_nModifyPoint, _ptModify, pt, _ptModify, ModifyPointAction.Resize);
            }
            _ptModify = pt;
            return mtType == MessageType.LUP;
        }

        /// <summary>Drawn from the toolbox: the press gives one corner, the mouse the opposite one; the release completes it.</summary>
        public bool HandleMouseOnCreate(IVisualEditor editor, MessageType mtType, int x, int y)
        {
            if (mtType == MessageType.LDOWN)
            {
                SetRect(x, y, 0, 0);
                _nModifyPoint = 4;
            }
            else if (mtType == MessageType.MOVE || mtType == MessageType.LUP)
            {
                Rectangle rect = Rectangle.Empty;
                GetRect(ref rect, true, false);
                SetRect(rect.X, rect.Y, x - rect.X, y - rect.Y);
            }
            _ptModify = new Point(x, y);
            return mtType == MessageType.LUP;
        }

        public void Update(VisualUpdateFlags flags)
        {
            if ((flags & VisualUpdateFlags.GeometryChange) != 0)
                Repaint = true;
        }

        /// <summary>
        /// A hotkey node's new value goes to the hotkey helper the node carries; any other node's to the member of its
        /// node (the member's path is the node's tag; a number member takes the value as a number). Gives back the
        /// values held before, in the same order.
        /// </summary>
        public ArrayList PropertiesChanged(IPropertyViewNode[] nodes, ArrayList values)
        {
            var previous = new ArrayList();
            for (int i = 0; i < nodes.Length; i++)
            {
                if (nodes[i].Item.Tag is VisualElementHotkeysPropertiesChangedHelper helper)
                {
                    previous.Add(helper.HandlePropertiesChanged(nodes[i], this, values[i], null));
                    continue;
                }
                if (nodes[i].Item.Tag is PropertyViewItemTag)
                {
                    previous.Add(InputPropertyChanged(nodes[i], values[i]));
                    continue;
                }
                var stPath = (string)nodes[i].Item.Tag;
                previous.Add(GetVisualElemMember(stPath, false, null)?.Value);
                if (stPath == TEXT)
                    GetVisualElemMember(TEXT, true, null).Value = values[i];
                else
                    SetNumber(stPath, Convert.ToInt32(values[i]));
            }
            UpdateCenter();
            return previous;
        }

        public void UpdateChanges()
        {
            Changed();
        }

        /// <summary>The property node a position names: the root for the element's instance name, else the node of the
        /// member whose id (its type node's CRC id) the key is; none where the rectangle has no node for it.</summary>
        public object GetPropertyNodeAsObject(object key)
        {
            IPropertyViewNode root = GetPropertyRootNode();
            if (key is string && (string)key == InstanceName)
                return root;
            if (!(key is long))
                return null;
            for (int i = 0; i < root.ChildCount; i++)
            {
                IPropertyViewNode node = root.GetChild(i);
                if (node.Item.Tag is string && GetVisualElemMember((string)node.Item.Tag, false, null)?.Id == (long)key)
                    return node;
            }
            return null;
        }

        /// <summary>The element's property nodes: its position, size and text, its input events', and its hotkey's, once
        /// the editor handed it the visualisation's hotkeys.</summary>
        public IPropertyViewNode GetPropertyRootNode()
        {
            var root = new RectanglePropertyNode(this, "X", X, "Y", Y, "Width", WIDTH, "Height", HEIGHT, "Text", TEXT);
            BuildInputPropertyNodes(root);
            if (HotkeysConfiguration != null)
                new VisualElementHotkeysHelper(this, HotkeysConfiguration).BuildPropertyNodes(root);
            return root;
        }

        public ITypeNode GetTypeNodeByObject(object node)
        {
            return null;
        }

        /// <summary>The centre (the rotation point) into the middle of the rectangle.</summary>
        public void UpdateCenter()
        {
            SetNumber(CENTER_X, Number(X) + Number(WIDTH) / 2);
            SetNumber(CENTER_Y, Number(Y) + Number(HEIGHT) / 2);
        }

        private Point[] ModifyPoints()
        {
            Rectangle r = Rectangle.Empty;
            GetRect(ref r, true, false);
            int cx = r.Left + r.Width / 2, cy = r.Top + r.Height / 2;
            return new[] { new Point(r.Left, r.Top), new Point(cx, r.Top), new Point(r.Right, r.Top), new Point(r.Right, cy),
                new Point(r.Right, r.Bottom), new Point(cx, r.Bottom), new Point(r.Left, r.Bottom), new Point(r.Left, cy) };
        }

        private static int Distance(Point a, Point b)
        {
            return Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y);
        }

        private int Number(string stPath)
        {
            object value = GetVisualElemMember(stPath, false, null)?.Value;
            return value is IConvertible ? Convert.ToInt32(value) : 0;
        }

        private void SetNumber(string stPath, int nValue)
        {
            GetVisualElemMember(stPath, true, 0).Value = nValue;
        }

        private void Changed()
        {
            Repaint = true;
            ElementChanged?.Invoke(this, new VisualElementChangedEventArgs());
        }

        /// <summary>The element's members in the order they were made.</summary>
        private sealed class Members : IVisualElemMemberList
        {
            private readonly List<IVisualElemMember> _members;

            internal Members(RectangleElement elem)
            {
                _members = elem.MemberPaths.Select(path => elem.GetVisualElemMember(path, false, null)).ToList();
            }

            public int Count
            {
                get { return _members.Count; }
            }

            public IVisualElemMember this[int iIndex]
            {
                get { return _members[iIndex]; }
            }

            /// <summary>Members are made on first write and stay with the element.</summary>
            public void Remove(IVisualElemMember member)
            {
                throw new NotSupportedException();
            }

            public IEnumerator GetEnumerator()
            {
                return _members.GetEnumerator();
            }
        }
    }
}
