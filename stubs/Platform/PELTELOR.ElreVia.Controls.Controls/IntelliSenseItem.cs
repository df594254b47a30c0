// Stand-in for the host platform: an entry of the input help's list, and the entry that stands for a default value;
// no member of them is called yet.
namespace PELTELOR.ElreVia.Controls.Controls
{
    public class IntelliSenseItem
    {
    }

    public class IntelliSenseItemDefault : IntelliSenseItem
    {
    }
}
