// Stand-in for the host platform: the project's workspace object, which keeps the project's option data.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.WorkspaceObject
{
    public interface IWorkspaceObject : IObject
    {
        byte[] OptionData { get; set; }
    }
}
