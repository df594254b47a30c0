namespace Evsatro.DiagramEditor.Commands
{
    using System;

    using Evsatro.DiagramEditor.Commands.Common;

    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Overrides source download so that it runs only when CommandHelper allows the SourceDownload
    /// command. Otherwise the call silently does nothing.
    /// </summary>
    [TypeGuid("{b92e9887-1f91-4a5b-bca1-750ee11b4b8c}")]
    public class CustomizedSourceDownloadCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original source download command guid
        /// </summary>
        private static readonly Guid OriginalSourceDownloadCommandGuid = new Guid("42545c70-5715-41de-b98d-cc3fec79f536");

        /// <summary>
        /// Gets the guid of the original command to be overridden.
        /// </summary>
        public override Guid OriginalCommandGuid
        {
            get
            {
                return OriginalSourceDownloadCommandGuid;
            }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <param name="arguments">Command parameters.</param>
        /// <param name="originalCommand">The original command being overridden.</param>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (CommandHelper.CanExecuteCommand(CommandsEnum.SourceDownload))
            {
                originalCommand.ExecuteBatch(arguments);
            }
        }
    }
}
