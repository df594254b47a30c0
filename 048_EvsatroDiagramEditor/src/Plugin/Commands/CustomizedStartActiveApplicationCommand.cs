/*
 * Overrides the host's start-active-application command, found through OriginalCommandGuid, and
 * passes a batch run on to the original command only when CommandHelper.CanExecuteCommand approves
 * StartActiveApplication.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Plugin.Commands.Common;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{8d559c11-75fb-42bd-87b1-fab6e678acbb}")]
    public class CustomizedStartActiveApplicationCommand : BaseOveriddenCommand
    {
        private readonly static Guid OriginalStartActiveApplicationCommandGuid = new Guid("{b534bc77-e731-47a3-8a5e-93c57ed3e2a2}");

        public override Guid OriginalCommandGuid => OriginalStartActiveApplicationCommandGuid;

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            var canbeExecuted = CommandHelper.CanExecuteCommand(CommandsEnum.StartActiveApplication);
            // If the check refuses, the call ends quietly: nothing runs and no error is raised.
            if (canbeExecuted)
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }
    }
}
