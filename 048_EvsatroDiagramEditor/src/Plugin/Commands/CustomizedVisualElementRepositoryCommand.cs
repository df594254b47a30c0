namespace Evsatro.DiagramEditor.Commands
{
    using System;

    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// Overrides the visual element repository command so that it is hidden and disabled.
    /// </summary>
    [TypeGuid("{dce019c9-3038-4a4b-b411-dc3637fde2b5}")]
    public class CustomizedVisualElementRepositoryCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// The original visual element repository command
        /// </summary>
        private static readonly Guid OriginalVisualElementRepositoryCommand = new Guid("{3841219e-e84b-4c48-bc1d-1384b84a4dc6}");

        /// <summary>
        /// Gets the GUID of the command to be overridden.
        /// </summary>
        public override Guid OriginalCommandGuid
        {
            get
            {
                return OriginalVisualElementRepositoryCommand;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [command enabled].
        /// </summary>
        /// <value><c>true</c> if [command enabled]; otherwise, <c>false</c>.</value>
        internal static bool CommandEnabled => false;

        /// <summary>
        /// Gets a value indicating whether this command is visible.
        /// </summary>
        /// <param name="isContextMenu">if set to <c>true</c> the command is used on a context menu.</param>
        /// <param name="originalCommand">The original command being overridden.</param>
        /// <returns>
        /// Always <c>false</c>; the command is hidden.
        /// </returns>
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether this command is enabled.
        /// </summary>
        /// <param name="originalCommand">The original command being overridden.</param>
        /// <returns>
        /// <c>true</c> if the command is enabled; otherwise, <c>false</c>.
        /// </returns>
        public override bool GetEnabled(ICommand originalCommand)
        {
            return originalCommand.Enabled && CommandEnabled;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="arguments">Parameters for the command.</param>
        /// <param name="originalCommand">The original command being overridden.</param>
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // The call is passed through unchanged. With the command hidden and disabled it is
            // reached only when invoked directly.
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
