// Stand-in for the host platform's controls: a split container whose panels can be minimized (hidden, the other
// one taking the room) and restored.
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class SplitContainerEx : SplitContainer
    {
        public bool Panel1Minimized => Panel1Collapsed;

        public bool Panel2Minimized => Panel2Collapsed;

        public void MinimizePanel1()
        {
            Panel2Collapsed = false;
            Panel1Collapsed = true;
        }

        public void MinimizePanel2()
        {
            Panel1Collapsed = false;
            Panel2Collapsed = true;
        }

        public void RestorePanels()
        {
            Panel1Collapsed = false;
            Panel2Collapsed = false;
        }
    }
}
