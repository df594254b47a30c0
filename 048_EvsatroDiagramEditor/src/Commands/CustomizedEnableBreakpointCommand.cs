/*
 * Wraps the platform's enable-breakpoint command, which OriginalCommandGuid identifies. It
 * forwards the arguments to that command only when CommandHelper permits EnableBreakpoint;
 * otherwise the call has no effect.
 */
using System;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Evsatro.DiagramEditor.Commands.Common;


namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{DC2F774A-041F-4E7A-AA20-70629FA64D55}")]
    public class CustomizedEnableBreakpointCommand : BaseOveriddenCommand
    {
        private static readonly Guid OriginalEnableBreakpointCommandGuid = new Guid("54cbcd5f-8edb-4261-90c2-9d3b83758b58");

        public override Guid OriginalCommandGuid
        {
            get { return OriginalEnableBreakpointCommandGuid; }
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (CommandHelper.CanExecuteCommand(CommandsEnum.EnableBreakpoint))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }

    }
}
