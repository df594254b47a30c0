// Stand-in for the host platform: an editor that fills the toolbox view with its items, the plain way or by tags.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.ToolBox
{
    public interface IHasToolBoxItems
    {
        IToolBoxItem[] ToolBoxItems { get; }
    }

    public interface IHasToolBoxItems2 : IHasToolBoxItems
    {
        bool HasToolBoxItems { get; }
    }

    public interface IHasTagToolBoxItems : IHasToolBoxItems2
    {
        bool HasTagToolBoxItems { get; }

        /// <summary>The tags the user has chosen to list the items by.</summary>
        string TagConfiguration { get; set; }

        IEnumerable<ITagToolBoxItem> GetTagToolBoxItemsWithPreferedImageSize(int iPreferedImageSize);
    }
}
