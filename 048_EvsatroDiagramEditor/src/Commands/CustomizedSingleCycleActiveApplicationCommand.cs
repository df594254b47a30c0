namespace Evsatro.DiagramEditor.Commands
{
    using System;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using Evsatro.Utilities;

    /// <summary>
    /// This command replaces the original single cycle command by a new one.
    /// It is only visible and enabled when the configuration option allows it.
    /// </summary>
    [TypeGuid("{1145f6e9-912d-4959-99c8-fd586b819999}")]
    public class CustomizedSingleCycleActiveApplicationCommand : BaseOveriddenCommand
    {
        /// <summary>
        /// GUID of the built-in single cycle command that this class overrides.
        /// </summary>
        private static readonly Guid OriginalSingleCycleCommandGuid = new Guid("{285207b7-3503-4338-9c8d-b73c42d99ee3}");

        /// <inheritdoc />
        public override Guid OriginalCommandGuid => OriginalSingleCycleCommandGuid;

        /// <inheritdoc />
        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            // When the option is off the command is hidden, whatever the built-in command reports.
            if (!ConfigurationOptions.ShowMenuOnlineSingleCycle.Value)
            {
                return false;
            }

            return originalCommand.IsVisible(isContextMenu);
        }

        /// <inheritdoc />
        public override bool GetEnabled(ICommand originalCommand)
        {
            // The same option check as in IsVisible, so the command can't be run from a shortcut
            // or a batch call when hidden.
            if (!ConfigurationOptions.ShowMenuOnlineSingleCycle.Value)
            {
                return false;
            }

            return originalCommand.Enabled;
        }

        /// <inheritdoc />
        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            originalCommand.ExecuteBatch(arguments);
        }
    }
}
