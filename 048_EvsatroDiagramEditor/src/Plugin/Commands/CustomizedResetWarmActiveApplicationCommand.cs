
/*
 * Guards the host's warm-reset command for the active application: batch execution reaches the
 * original command only when CommandHelper permits ResetWarmActiveApplication.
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
    [TypeGuid("{d8f4dfd1-5b4b-438f-82d0-a0c231802efe}")]
    public class CustomizedResetWarmActiveApplicationCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalResetWarmActiveApplicationCommandGuid = new Guid("d887b9d2-d1ed-4dd9-9aba-dd796ec80b4b");

        #region IStandardCommand 成员

        public override Guid OriginalCommandGuid
        {
            get { return OriginalResetWarmActiveApplicationCommandGuid; }
        }

        #endregion

        #region ICommand 成员
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // A refused check returns without a message or an exception, so the batch call has no
            // effect at all.
            if (CommandHelper.CanExecuteCommand(CommandsEnum.ResetWarmActiveApplication))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }

        #endregion
    }
}
