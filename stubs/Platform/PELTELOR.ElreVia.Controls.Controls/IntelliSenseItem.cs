// Stand-in for the host platform: an entry of the input help's list (its icon, text and description), and the entry
// that stands for a default value.
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class IntelliSenseItem
    {
        public IntelliSenseItem()
        {
        }

        public IntelliSenseItem(Icon icon, string stMainText, string stDescription)
        {
            Icon = icon;
            MainText = stMainText;
            Description = stDescription;
        }

        public Icon Icon { get; }

        public string MainText { get; }

        public string Description { get; }

        public override string ToString() => MainText;
    }

    public class IntelliSenseItemDefault : IntelliSenseItem
    {
    }
}
