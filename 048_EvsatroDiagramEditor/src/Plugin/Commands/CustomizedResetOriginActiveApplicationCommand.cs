
/*
 * Guards the host's reset-origin command for the active application: batch execution reaches the
 * original command only when CommandHelper permits ResetOriginActiveApplication.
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
    [TypeGuid("{a1358f99-0539-45b0-8a88-9ef9c600d16f}")]
    public class CustomizedResetOriginActiveApplicationCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalResetOriginActiveApplicationCommandGuid = new Guid("ecc6fbeb-d37f-4171-887b-c07635bb6302");

        #region IStandardCommand 成员

        public override Guid OriginalCommandGuid
        {
            get { return OriginalResetOriginActiveApplicationCommandGuid; }
        }

        #endregion

        #region ICommand 成员
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // A refused check returns without a message or an exception, so the batch call has no
            // effect at all.
            if (CommandHelper.CanExecuteCommand(CommandsEnum.ResetOriginActiveApplication))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }

        #endregion
    }
}
