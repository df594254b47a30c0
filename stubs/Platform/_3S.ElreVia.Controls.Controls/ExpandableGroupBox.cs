// Stand-in for the host platform: a group box that folds its content away when collapsed.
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
    }
}
