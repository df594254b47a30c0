/*
 * Overrides the host's stop-active-application command, found through OriginalCommandGuid, and
 * forwards a batch run to the original only when CommandHelper.CanExecuteCommand approves
 * StopActiveApplication.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Commands.Common;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{634a5c22-1d27-44a2-b24c-37d3f0dde37a}")]
    public class CustomizedStopActiveApplicationCommand : BaseOveriddenCommand
    {
        private readonly static Guid OriginalStopActiveApplicationCommandGuid = new Guid("{fd2ae898-05a5-478c-9b31-20c0c112cab1}");

        public override Guid OriginalCommandGuid => OriginalStopActiveApplicationCommandGuid;

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            var canbeExecuted = CommandHelper.CanExecuteCommand(CommandsEnum.StopActiveApplication);
            // When the check refuses, the arguments are discarded and the method returns without
            // running anything.
            if (canbeExecuted)
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }
    }
}
