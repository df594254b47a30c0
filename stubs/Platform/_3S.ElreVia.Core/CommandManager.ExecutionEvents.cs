// Stand-in for the host platform: the command manager (one for both namespaces) tells the PELTELOR plug-ins
// before and after it runs a command, as it tells its own listeners.
using System;

namespace _3S.ElreVia.Core
{
    public partial class CommandManager : PELTELOR.ElreVia.Core.ICommandManager3
    {
        private EventHandler<PELTELOR.ElreVia.Core.CommandExecutingEventArgs> _peltelorExecuting;
        private EventHandler<PELTELOR.ElreVia.Core.CommandExecutedEventArgs> _peltelorExecuted;
        private bool _bForwarding;

        event EventHandler<PELTELOR.ElreVia.Core.CommandExecutingEventArgs> PELTELOR.ElreVia.Core.ICommandManager3.CommandExecuting
        {
            add { Forward(); _peltelorExecuting += value; }
            remove { _peltelorExecuting -= value; }
        }

        event EventHandler<PELTELOR.ElreVia.Core.CommandExecutedEventArgs> PELTELOR.ElreVia.Core.ICommandManager3.CommandExecuted
        {
            add { Forward(); _peltelorExecuted += value; }
            remove { _peltelorExecuted -= value; }
        }

        private void Forward()
        {
            if (_bForwarding)
                return;
            _bForwarding = true;
            CommandExecuting += (sender, e) => _peltelorExecuting?.Invoke(sender, new PELTELOR.ElreVia.Core.CommandExecutingEventArgs(e.CommandGuid, e.BatchArguments));
            CommandExecuted += (sender, e) => _peltelorExecuted?.Invoke(sender, new PELTELOR.ElreVia.Core.CommandExecutedEventArgs(e.CommandGuid, e.BatchArguments));
        }
    }
}
