
/*
 * Guards the host's new-breakpoint command: batch execution goes to the original command only when
 * CommandHelper allows NewBreakpoint.
 */
using System;

using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.PlcLogicObject;
using Evsatro.DiagramEditor.Commands.Common;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{8aafa605-cb59-4061-af96-bd747aebb4a0}")]
    public class CustomizedNewBreakpointCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalNewBreakpointCommandGuid = new Guid("48764ee6-13fc-4fbb-9d39-a0acc26fbf41");

        #region IStandardCommand 成员

        public override Guid OriginalCommandGuid => OriginalNewBreakpointCommandGuid;

        #endregion

        #region ICommand 成员
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // When the check fails, nothing is shown and nothing is thrown; the call simply does
            // nothing.
            if (CommandHelper.CanExecuteCommand(CommandsEnum.NewBreakpoint))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }

        #endregion
    }
}
