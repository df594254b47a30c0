// Stand-in for the host platform: adapts a plug-in's control, laid out for 96 dpi, to the screen's resolution.
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Core.Views
{
    public interface IDpiAdapter
    {
        void AdaptControl(Control control);
    }

    public class DpiAdapter : IDpiAdapter
    {
        public void AdaptControl(Control control)
        {
            float fFactor;
            using (Graphics g = control.CreateGraphics())
                fFactor = g.DpiX / 96f;
            if (fFactor != 1f)
                control.Scale(new SizeF(fFactor, fFactor));
        }
    }
}
