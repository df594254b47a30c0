// Stand-in for the host platform: the command manager as the visualisation plug-ins see it; it runs a standard
// command by its GUID.
using System;

namespace PELTELOR.ElreVia.Core
{
    public interface ICommandManager
    {
    }

    public interface ICommandManager2 : ICommandManager
    {
        void ExecuteStandardCommand(Guid commandGuid, bool invokedByContextMenu);
    }
}
