// Stand-in for the host platform: creates a view the frame opens by the factory's type GUID.
using System.Drawing;

namespace _3S.ElreVia.Core.Views
{
    public interface IViewFactory
    {
        string Name { get; }

        string Description { get; }

        Icon SmallIcon { get; }

        Icon LargeIcon { get; }

        IView Create();
    }
}
