/*
 * Wraps a built-in command, named by its original GUID, so that its batch run is forwarded only
 * when the shared command helper allows starting the active application.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using System;
using Evsatro.DiagramEditor.Commands.Common;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{8d559c11-75fb-42bd-87b1-fab6e678acbb}")]
    public class CustomizedStartActiveApplicationCommand : BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid
        {
            get
            {
                return OriginalStartActiveApplicationCommandGuid;
            }
        }
        private static readonly Guid OriginalStartActiveApplicationCommandGuid = new Guid("{b534bc77-e731-47a3-8a5e-93c57ed3e2a2}");
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // If the check fails, nothing runs and no message is given.
            bool startsActiveApplication = CommandHelper.CanExecuteCommand(CommandsEnum.StartActiveApplication);

            if (startsActiveApplication)
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }
    }
}
