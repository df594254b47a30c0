// Stand-in for the docking library TD.SandDock: its tab control, on top of the Windows Forms one.
using System;

namespace TD.SandDock
{
    public enum TabLayout
    {
        SingleLineFixed,
        SingleLineVariable,
        MultipleLine
    }

    public class TabControl : System.Windows.Forms.TabControl
    {
        public Rendering.RendererBase Renderer { get; set; }

        public TabLayout TabLayout { get; set; }

        public TabPage SelectedPage
        {
            get { return SelectedTab as TabPage; }
            set { SelectedTab = value; }
        }

        public event EventHandler SelectedPageChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedPageChanged?.Invoke(this, e);
        }
    }

    public class TabPage : System.Windows.Forms.TabPage
    {
    }
}

namespace TD.SandDock.Rendering
{
    public abstract class RendererBase
    {
    }

    public class WhidbeyRenderer : RendererBase
    {
    }
}
