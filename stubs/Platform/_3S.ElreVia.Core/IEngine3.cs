// Stand-in for the host platform: the engine's projects and frame as the plug-ins reach them.
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Core
{
    public interface IEngine3 : IEngine
    {
        IMessageService MessageService { get; }

        IProjectManager Projects { get; }

        IFrame Frame { get; }
    }
}
