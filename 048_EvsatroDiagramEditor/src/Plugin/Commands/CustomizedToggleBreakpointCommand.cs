namespace Evsatro.DiagramEditor.Commands
{
    using System;

    using Evsatro.DiagramEditor.Commands.Common;

    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Overrides toggle breakpoint so that it runs only when CommandHelper allows ToggleBreakpoint.
    /// Otherwise the call silently does nothing.
    /// </summary>
    [TypeGuid("{8ee0255f-bed5-488a-a72f-1a76062ee343}")]
    public class CustomizedToggleBreakpointCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original toggle breakpoint command guid
        /// </summary>
        private static readonly Guid OriginalToggleBreakpointCommandGuid = new Guid("16992649-ce8c-42ab-8650-1fc941f95afe");

        /// <summary>
        /// Gets the guid of the original command to be overridden.
        /// </summary>
        public override Guid OriginalCommandGuid
        {
            get
            {
                return OriginalToggleBreakpointCommandGuid;
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="arguments">Command parameters.</param>
        /// <param name="originalCommand">The original command being overridden.</param>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (CommandHelper.CanExecuteCommand(CommandsEnum.ToggleBreakpoint))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }
    }
}
