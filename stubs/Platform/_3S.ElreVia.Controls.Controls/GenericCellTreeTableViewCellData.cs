// Stand-in for the host platform: the value of a generic tree-table cell; the kind of value tells the editor what to offer.
using System;

namespace _3S.ElreVia.Controls.Controls
{
    public abstract class GenericCellTreeTableViewCellData : IComparable
    {
        public abstract GenericCellDataType Type { get; }

        public virtual int CompareTo(object obj)
        {
            return string.Compare(ToString(), obj?.ToString(), StringComparison.Ordinal);
        }
    }
}
