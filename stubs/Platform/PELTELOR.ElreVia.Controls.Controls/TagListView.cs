// Stand-in for the host platform: the tag list view control of the tag toolbox. The visual editor's zoom control
// reads its layout resources (it names the type only); the stand-in brings none, so nothing is applied from them.
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class TagListView : UserControl
    {
    }
}
