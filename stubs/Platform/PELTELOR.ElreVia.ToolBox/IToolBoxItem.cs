// Stand-in for the host platform: an item of the toolbox view (a thing the user drags or draws into an editor).
using System.Drawing;

namespace PELTELOR.ElreVia.ToolBox
{
    public interface IToolBoxItem
    {
        string Name { get; }

        Icon SmallIcon { get; }
    }

    /// <summary>An item of the toolbox that lists its items by tags.</summary>
    public interface ITagToolBoxItem : IToolBoxItem
    {
    }
}
