/*
 * A panel that shows the editor's zoom factor as a percentage next to a zoom button, and opens the
 * editor's zoom context menu on a mouse click. Initialize must be called before the first paint,
 * because OnPaint draws the bitmaps and font it sets up. Setting ZoomFactor triggers the repaint.
 */
namespace PELTELOR.ElreVia.VisualEditor
{
    using System.Drawing;
    using System.Windows.Forms;

    internal class ZoomControl : System.Windows.Forms.Panel
    {
        private VisualEditor _editor;
        private Image _button;
        private Image _valueBackground;
        private Font _font;
        private Rectangle _bounds;
        private int _zoomValueWidth;
        private float _zoomFactor;

        public ZoomControl()
        {
            this.InitializeComponent();
            // Double buffering, with all painting done in WM_PAINT, avoids flicker when the
            // control redraws after each zoom change.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Init the control
        /// </summary>
        /// <param name="editor">Current visual editor reference</param>
        /// <param name="font">Font of text</param>
        /// <param name="bounds">Button bounds</param>
        public void Initialize(VisualEditor editor, Font font, Rectangle bounds)
        {
            _editor = editor;
            _font = font;
            _bounds = bounds;
            _button = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics g = Graphics.FromImage(_button))
            {
                ControlPaint.DrawButton(g, 0, 0, bounds.Width, bounds.Height, ButtonState.Flat);
                // Centers a 16-pixel icon in the button; for example, a 24-pixel-wide button
                // places it at x 4.
                g.DrawIcon(Icons.Zoom, (bounds.Width - 16) / 2, (bounds.Height - 16) / 2);
            }

            // The value field is 45 pixels wide, and OnPaint draws the button right after it at x
            // 45.
            _zoomValueWidth = 45;
            _valueBackground = new Bitmap(_zoomValueWidth, bounds.Height);
            using (Graphics g = Graphics.FromImage(_valueBackground))
            {
                ControlPaint.DrawButton(g, 0, 0, _zoomValueWidth, bounds.Height, ButtonState.Flat);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PELTELOR.ElreVia.Controls.Controls.TagListView));
            this.SuspendLayout();
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "_panelTags";
            this.TabIndex = 0;
            this.Click += new System.EventHandler(OnClick);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            resources.ApplyResources(this, "$this");
            this.Name = "ZoomControl";
            this.ResumeLayout(false);
        }

        #region Private Methods

        internal float ZoomFactor
        {
            get { return _zoomFactor; }
            set
            {
                _zoomFactor = value;
                // Invalidate makes the control repaint, so the shown percentage follows the new
                // factor.
                this.Invalidate();
            }
        }

        private void OnClick(object sender, System.EventArgs e)
        {
            // Only clicks raised with mouse event data open the menu.
            if (e is MouseEventArgs)
            {
                Point p = this.PointToClient(System.Windows.Forms.Control.MousePosition);
                // Converts the mouse position to this control's client coordinates, then shifts it
                // by the control's location to give a point in the parent's client coordinates for
                // the menu.
                p = new Point(p.X + this.Bounds.X, p.Y + this.Bounds.Y);
                _editor.ShowZoomContextMenu(p);
            }
        }

        private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            System.Diagnostics.Debug.Assert(g != null, "g != null");
            g.DrawImageUnscaled(_button, new Point(45, 0));
            Rectangle r = new Rectangle(0, 0, 45, 20);
            g.DrawImageUnscaled(_valueBackground, r.Location);
            // The factor is shown rounded to a whole percent; for example, 1.254 becomes "125 %".
            System.Windows.Forms.TextRenderer.DrawText(g, string.Format("{0:d} %", (int)System.Math.Round(_zoomFactor * 100)), _font, r, System.Drawing.Color.Black, System.Windows.Forms.TextFormatFlags.HorizontalCenter | System.Windows.Forms.TextFormatFlags.VerticalCenter);
        }

        #endregion
    }
}
