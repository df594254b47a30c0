namespace Evsatro.DiagramEditor.Commands
{
    using System;

    using Evsatro.DiagramEditor.Commands.Common;

    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Overrides cold reset of the active application so that it runs only when CommandHelper
    /// allows it. Otherwise the call silently does nothing.
    /// </summary>
    [TypeGuid("{58e2fd2d-c78e-42cd-a7d0-3e7169bc3954}")]
    public class CustomizedResetColdActiveApplicationCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original command guid
        /// </summary>
        private static readonly Guid OriginalResetColdActiveApplicationCommandGuid = new Guid("c25ccb8f-a743-4cbb-9ff9-697838f49e62");

        /// <summary>
        /// Gets the guid of the original command to be overridden.
        /// </summary>
        public override Guid OriginalCommandGuid
        {
            get
            {
                return OriginalResetColdActiveApplicationCommandGuid;
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="arguments">Command parameters.</param>
        /// <param name="originalCommand">The original command being overridden.</param>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (CommandHelper.CanExecuteCommand(CommandsEnum.ResetColdActiveApplication))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }
    }
}
