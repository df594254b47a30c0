namespace PELTELOR.ElreVia.VisualEditor
{
    using System.Drawing;

    //#3.5.13.40, Drag&Drop may can perform several different operations

    internal class DragInformation
    {
        /// <summary>
        /// Keeps the state of two gestures: dragging an element and drawing a selection area.
        /// </summary>
        private Rectangle _rSelect = Rectangle.Empty;
        private DragType _dtDrag;
        private DragType _dtArea;

        private int _nXDrag;
        private int _nYDrag;
        private int _nXStart;
        private int _nYStart;

        /// <summary>
        /// Startet das Draggen eines einzelnen Elements
        /// </summary>
        /// <param name="x">x-Koordinate</param>
        /// <param name="y">y-Koordinate</param>
        public void StartDrag(int x, int y)
        {
            _dtDrag = DragType.START;
            // Drag position and start position both begin at the press point; the drag position
            // then moves by offsets.
            _nXDrag = _nXStart = x;
            _nYDrag = _nYStart = y;
        }

        /// <summary>
        /// Startet das Draggen eines START-Bereiches(Bereich-Markierung)
        /// </summary>
        /// <param name="x">x-Koordinate</param>
        /// <param name="y">y-Koordinate</param>
        public void StartAreaDrag(int x, int y)
        {
            _dtArea = DragType.START;
            // Only the start point is stored; the area rectangle is built later from it and the
            // current mouse point.
            _nXStart = x;
            _nYStart = y;
        }

        /// <summary>
        /// Type of drag of an object
        /// </summary>
        public DragType ObjectDrag 
        {
            get { return _dtDrag; }
            set { _dtDrag = value; }
        }

        /// <summary>
        /// Type of drag of the whole mouse area
        /// </summary>
        public DragType AreaDrag 
        {
            get { return _dtArea; }
        }

        /// <summary>
        /// actually selected area
        /// </summary>
        public Rectangle SelectionRect
        {
            get { return _rSelect; }
        }

        public int XStart
        {
            get { return _nXStart; }
        }

        public int YStart
        {
            get { return _nYStart; }
        }

        /// <summary>
        /// Offsetwerte zum aktuellen Draggen
        /// </summary>
        public int XDrag
        {
            get { return _nXDrag; }
        }

        /// <summary>
        /// Offsetwerte zum aktuellen Draggen
        /// </summary>
        public int YDrag
        {
            get { return _nYDrag; }
        }

        /// <summary>
        /// each object will be moved by an offset
        /// </summary>
        public void IncrementObjectDrag(int xOffset, int yOffset)
        {
            _nXDrag += xOffset;
            _nYDrag += yOffset;
        }

        /// <summary>
        /// During dragging there are two possible types
        /// <ul>
        /// <li>DragType.IDLE no dragging operation started</li>
        /// <li>Any other operation in progress</li>
        /// </ul>
        /// </summary>
        public bool DuringDragOperation
        {
            // True while either the element drag or the area drag is not IDLE.
            get { return _dtDrag != DragType.IDLE || _dtArea != DragType.IDLE; }
        }

        /// <summary>
        /// Draws the selection border while an area is being selected.
        /// Must be called after drawing every necessary content to be enabled on top 
        /// of content(even of visualization content of existing visualizations). 
        /// </summary>
        public void DrawSelectionRectangleIfNecessary(Graphics grfx, Pen penSelectionBlack, Pen penSelectionWhite)
        {
            // Nothing is drawn before the area has a size, so a click without movement shows no
            // frame.
            if (_dtArea != DragType.IDLE && !_rSelect.Size.IsEmpty)
            {
                grfx.DrawRectangle(penSelectionBlack, _rSelect.X, _rSelect.Y, _rSelect.Width, _rSelect.Height);
                grfx.DrawRectangle(penSelectionWhite, _rSelect.X, _rSelect.Y, _rSelect.Width, _rSelect.Height);
            }
        }

        /// <summary>
        /// User moves a selection border
        /// </summary>
        public void StartMoveAreaDrag(int x, int y)
        {
            _dtArea = DragType.MOVE;
            // Start (10, 10) and mouse (4, 6) give width -6 and height -4; normalizing makes it
            // (4, 6, 6, 4), and the increment includes the mouse pixel, giving 7 by 5.
            _rSelect = new Rectangle(_nXStart, _nYStart, x - _nXStart, y - _nYStart);
            NormalizeRect(ref _rSelect);
            _rSelect.Width++;
            _rSelect.Height++;
        }

        /// <summary>
        /// User moves a selection border
        /// </summary>
        public void MoveAreaDrag(int x, int y)
        {
            // Unlike the start and finish steps, width and height are not increased here, so
            // during movement the rectangle is one pixel smaller.
            _rSelect = new Rectangle(_nXStart, _nYStart, x - _nXStart, y - _nYStart);
            NormalizeRect(ref _rSelect);
        }

        /// <summary>
        /// User finishes the selection of multiple objects
        /// </summary>
        public void FinishAreaDrag(int x, int y)
        {
            _rSelect = new Rectangle(_nXStart, _nYStart, x - _nXStart, y - _nYStart);
            NormalizeRect(ref _rSelect);
            _rSelect.Width++;
            _rSelect.Height++;
        }

        /// <summary>
        /// Resetting drag status
        /// </summary>
        public void ResetDrag()
        {
            // Both gesture states go back to IDLE, so DuringDragOperation becomes false.
            _dtArea = _dtDrag = DragType.IDLE;
            _rSelect = Rectangle.Empty;
        }

        /// <summary>
        /// Moves the origin to the smaller corner so width and height are never negative, whatever
        /// the drag direction.
        /// </summary>
        private static void NormalizeRect(ref Rectangle rect)
        {
            int nTemp;
            if (rect.Width < 0)
            {
                nTemp = -rect.Width;
                rect.X = rect.X - nTemp;
                rect.Width = nTemp;
            }

            if (rect.Height < 0)
            {
                nTemp = -rect.Height;
                rect.Y = rect.Y - nTemp;
                rect.Height = nTemp;
            }
        }
    }
}
