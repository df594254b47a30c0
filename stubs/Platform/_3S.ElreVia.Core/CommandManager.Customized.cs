// Stand-in for the host platform: the command manager finds the plug-ins' customizations of its
// commands (classes registered with ICustomizedCommand) by the original command's GUID they name.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core
{
    public partial class CommandManager : ICommandManager9
    {
        private Dictionary<Guid, ICustomizedCommand> _customized;

        public ICustomizedCommand GetCustomizedCommand(Guid commandGuid)
        {
            if (_customized == null)
            {
                // One instance per customization, created on the first question; the last one
                // registered for a GUID stands.
                _customized = new Dictionary<Guid, ICustomizedCommand>();
                foreach (Guid typeGuid in ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(ICustomizedCommand).FullName))
                {
                    if (ComponentManager.Singleton.CreateInstance(typeGuid) is ICustomizedCommand customized)
                        _customized[customized.OriginalCommandGuid] = customized;
                }
            }
            ICustomizedCommand found;
            return _customized.TryGetValue(commandGuid, out found) ? found : null;
        }
    }
}
