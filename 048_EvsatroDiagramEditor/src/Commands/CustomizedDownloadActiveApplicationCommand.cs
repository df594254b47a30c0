/*
 * Wraps the platform's download-active-application command, which OriginalCommandGuid identifies.
 * It forwards the call with the same arguments only when CommandHelper allows
 * DownloadActiveApplication; otherwise it returns without doing anything.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Commands.Common;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{2a619c47-79d9-4449-af49-7ef018e75a49}")]
    public class CustomizedDownloadActiveApplicationCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalDownloadActiveApplicationCommandGuid = new Guid("cc9ad1e5-fe78-4dc6-a4be-b1991bf068ea");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalDownloadActiveApplicationCommandGuid; }
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (CommandHelper.CanExecuteCommand(CommandsEnum.DownloadActiveApplication))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }
    }
}
