// Stand-in for the host's element library: the creator of rectangle elements, new ones or copies of a rectangle
// (all its members by path, its configured input events with copies of their actions). A position or centre set on
// the creator is written over what it copies; a new rectangle with no position set gets a plain default size.
using System;
using System.Drawing;
using System.Linq;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualElements
{
    internal class RectangleElementCreator : IVisualElemCreator, IRectangularElementCreator
    {
        private readonly RectangleElement _template;
        private readonly string _stTypeName = RectangleElement.TYPENAME;
        private readonly string _stElementName = RectangleElement.ELEMENTNAME;
        private static readonly Rectangle s_defaultPosition = new Rectangle(0, 0, 100, 50);
        private Rectangle? _position;
        private Point? _center;

        /// <summary>A creator of copies of the template, or of new rectangles where it is null.</summary>
        internal RectangleElementCreator(RectangleElement template)
        {
            _template = template;
        }

        public Rectangle Position
        {
            get
            {
                Rectangle rect = Rectangle.Empty;
                if (_position != null)
                    return _position.Value;
                _template?.GetRect(ref rect, true, false);
                return rect;
            }
            set { _position = value; }
        }

        public Point Center
        {
            get
            {
                if (_center != null || _template == null)
                    return _center ?? Point.Empty;
                IVisualElemMember x = _template.GetVisualElemMember("m_StaticCenter.iX");
                IVisualElemMember y = _template.GetVisualElemMember("m_StaticCenter.iY");
                return new Point(x == null ? 0 : Convert.ToInt32(x.Value), y == null ? 0 : Convert.ToInt32(y.Value));
            }
            set { _center = value; }
        }

        public IVisualElem CreateVisualElement(string stElemIdentifier)
        {
            RectangleElement elem = new RectangleElement(_stTypeName, _stElementName) { InstanceName = stElemIdentifier, Identification = Guid.NewGuid() };
            if (_template != null)
            {
                foreach (string stPath in _template.MemberPaths)
                    elem.GetVisualElemMember(stPath, true, null).Value = _template.GetVisualElemMember(stPath, false, null).Value;
                elem.OwningObjectGuid = _template.OwningObjectGuid;
                foreach (IInputEvent inputEvent in _template.InputConfiguration.InputEvents)
                    elem.SetInputActions(inputEvent, inputEvent.Actions.Select(a => a is ICloneable ? (IInputAction)((ICloneable)a).Clone() : a));
            }
            Rectangle? position = _position ?? (_template == null ? s_defaultPosition : (Rectangle?)null);
            if (position != null)
                elem.SetRect(position.Value.X, position.Value.Y, position.Value.Width, position.Value.Height);
            if (_center != null)
            {
                elem.GetVisualElemMember("m_StaticCenter.iX", true, 0).Value = _center.Value.X;
                elem.GetVisualElemMember("m_StaticCenter.iY", true, 0).Value = _center.Value.Y;
            }
            WriteSettings(elem);
            return elem;
        }

        /// <summary>A creator of elements of another kind placed as the rectangle is, new ones or copies of the template.</summary>
        protected RectangleElementCreator(RectangleElement template, string stTypeName, string stElementName)
        {
            _template = template;
            _stTypeName = stTypeName;
            _stElementName = stElementName;
        }

        /// <summary>A kind's own settings set on the creator, written into the new element's members.</summary>
        protected virtual void WriteSettings(RectangleElement elem)
        {
        }

        /// <summary>Writes the setting into the member where it was set on the creator.</summary>
        protected static void Write(RectangleElement elem, string stPath, object value)
        {
            if (value != null)
                elem.GetVisualElemMember(stPath, true, null).Value = value;
        }
    }
}
