// Stand-in for the bar library TD.SandBar: a tool bar and its buttons, on top of the Windows Forms tool strip.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
    public class ToolBar : ToolStrip
    {
    }

    public abstract class ToolbarItemBase : ToolStripButton
    {
        private Icon _icon;

        public event EventHandler Activate;

        /// <summary>A group begins with a separating margin on the left.</summary>
        public bool BeginGroup
        {
            get { return Margin.Left > 1; }
            set { Margin = new Padding(value ? 8 : 0, 1, 0, 2); }
        }

        public Icon Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                Image = value?.ToBitmap();
                DisplayStyle = ToolStripItemDisplayStyle.Image;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Activate?.Invoke(this, e);
        }
    }

    public class ButtonItem : ToolbarItemBase
    {
    }
}
