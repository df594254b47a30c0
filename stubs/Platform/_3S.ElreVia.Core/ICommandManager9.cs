// Stand-in for the host platform: the command manager version that knows the plug-ins'
// customizations of its commands.
using System;
using _3S.ElreVia.Core.Commands;

namespace _3S.ElreVia.Core
{
    public interface ICommandManager9 : ICommandManager7
    {
        /// <summary>The customization registered for the command of the guid; null if it has none.</summary>
        ICustomizedCommand GetCustomizedCommand(Guid commandGuid);
    }
}
