
/*
 * Guards the host's online-change command for the active application: batch execution is forwarded
 * only when CommandHelper permits OnlineChangeActiveApplication.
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
    [TypeGuid("{1a55f8b7-e8f8-4e29-bdcf-c51ac0d4dd82}")]
    public class CustomizedOnlineChangeActiveApplicationCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalOnlineChangeActiveApplicationCommandGuid = new Guid("f6b049e7-6c27-4736-9a45-4cc93c3e8c9d");

        #region IStandardCommand 成员

        public override Guid OriginalCommandGuid
        {
            get { return OriginalOnlineChangeActiveApplicationCommandGuid; }
        }

        #endregion

        #region ICommand 成员
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // A refused check ends the call silently, with no message and no exception, and the
            // arguments are dropped.
            if (CommandHelper.CanExecuteCommand(CommandsEnum.OnlineChangeActiveApplication))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }

        #endregion
    }
}
