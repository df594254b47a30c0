// Stand-in for the host platform: a cell value chosen from a fixed list of items.
using System.Collections;

namespace _3S.ElreVia.Controls.Controls
{
    public class FixedChoiceCellTreeTableViewCellData : GenericCellTreeTableViewCellData
    {
        public FixedChoiceCellTreeTableViewCellData(int nSelection, ICollection items)
        {
            Selection = nSelection;
            Items = new ArrayList(items);
        }

        public override GenericCellDataType Type => GenericCellDataType.FixedChoice;

        public int Selection { get; }

        public IList Items { get; }

        public override string ToString()
        {
            return Selection >= 0 && Selection < Items.Count ? Items[Selection]?.ToString() ?? string.Empty : string.Empty;
        }
    }
}
