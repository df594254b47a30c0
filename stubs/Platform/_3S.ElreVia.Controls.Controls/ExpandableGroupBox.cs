// Stand-in for the host platform: a group box that folds its content away when collapsed (a click on
// the header of a collapsible one folds or unfolds it).
using System.Windows.Forms;

namespace _3S.ElreVia.Controls.Controls
{
    public class ExpandableGroupBox : GroupBox
    {
        private bool _expanded = true;
        private int _expandedHeight;

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (_expanded == value)
                {
                    return;
                }
                if (!value)
                {
                    _expandedHeight = Height;
                    Height = Font.Height + Padding.Vertical;
                }
                else if (_expandedHeight > 0)
                {
                    Height = _expandedHeight;
                }
                _expanded = value;
            }
        }

        /// <summary>The other side of <see cref="Expanded"/>.</summary>
        public bool Collapsed
        {
            get { return !Expanded; }
            set { Expanded = !value; }
        }

        /// <summary>Whether a click on the header folds or unfolds the box.</summary>
        public bool Collapsible { get; set; }

        /// <summary>The height of the box when it is expanded.</summary>
        public int ExpandedHeight
        {
            get { return _expanded ? Height : _expandedHeight; }
            set
            {
                _expandedHeight = value;
                if (_expanded)
                {
                    Height = value;
                }
            }
        }

        /// <summary>The font of the header's text.</summary>
        public System.Drawing.Font HeaderFont { get; set; }

        /// <summary>The tooltip text of the header.</summary>
        public string HeaderTooltip { get; set; }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Collapsible && e.Y <= Font.Height + Padding.Vertical)
            {
                Expanded = !Expanded;
            }
        }
    }
}
