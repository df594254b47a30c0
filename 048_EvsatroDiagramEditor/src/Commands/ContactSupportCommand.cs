/*
 * Registers a help-menu command that opens the contact support page set in the customization
 * options through the operating system's default handler. It is always enabled and appears
 * everywhere except context menus. ExecuteBatch accepts only an empty argument array and requires
 * an interactive frame before it calls OpenUrl. CreateBatchArguments returns that empty array, so
 * the two always agree. If the page cannot be started, the error is rethrown with the URL in its
 * message.
 */
namespace Evsatro.DiagramEditor.Commands
{
    using DiagramEditor.Properties;
    using global::System;
    using global::System.Diagnostics;
    using global::System.Globalization;
    using global::System.Security.Permissions;
    using global::Evsatro.Resources;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    /// <inheritdoc />
    [TypeGuid("{aeb27887-cf00-47cb-bdba-55ee034f3a76}")]
    public class ContactSupportCommand : IStandardCommand
    {
        /// <summary>
        /// Words under which the command is registered for batch execution; ExecuteBatch passes
        /// them into its exceptions so the error names this command.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = { "help", "license" };

        // from locale constants
        private static readonly Guid HelpMenuCategory = new Guid("{ab91ad5b-a221-457b-b0a7-04dec62342cb}");

        /// <inheritdoc />
        public string[] BatchCommand => DummyBatchCommandIdentifiers;

        /// <inheritdoc />
        public Guid Category => HelpMenuCategory;

        /// <inheritdoc />
        public string Description => Strings.ContactSupportCommand_Description;

        /// <inheritdoc />
        public string Name => Strings.ContactSupportCommand_Caption;

        /// <inheritdoc />
        public string ToolTipText => Strings.ContactSupportCommand_Description;

        /// <inheritdoc />
        public bool Enabled => true;

        /// <inheritdoc />
        public System.Drawing.Icon SmallIcon => Resources.Fax;

        /// <inheritdoc />
        public System.Drawing.Icon LargeIcon => Resources.Fax;

        /// <inheritdoc />
        public void AddedToUI()
        {
        }

        /// <inheritdoc />
        public void RemovedFromUI()
        {
        }

        /// <inheritdoc />
        public bool IsVisible(bool isContextMenu)
        {
            // The command shows in menus and toolbars but never in a context menu.
            return !isContextMenu;
        }

        /// <inheritdoc />
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void ExecuteBatch(string[] arguments)
        {
            // Check command line arguments
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }

            // The command takes no arguments, so any count other than zero (for example 1) is
            // reported as too many against an expected 0.
            if (arguments.Length != 0)
            {
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);
            }

            // Opening a page needs the interactive frame, so when no frame exists the command
            // refuses instead of starting a process.
            if (AP.Deps.Engine.Frame == null)
            {
                throw new BatchInteractiveException(BatchCommand);
            }

            OpenUrl();
        }

        /// <inheritdoc />
        public string[] CreateBatchArguments()
        {
            // Matches ExecuteBatch, which accepts only an empty argument array.
            return new string[0];
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private static void OpenUrl()
        {
            var licensePage = MasterToolOEMCustomization.Options.ContactSupportPage.ToString();
            try
            {
                // The address is passed as the file name so that shell execution, the .NET
                // Framework default, opens it with the associated program.
                var psi = new ProcessStartInfo(licensePage) { WindowStyle = ProcessWindowStyle.Normal };
                Process.Start(psi);
            }
            catch (Exception e)
            {
                // Any start failure is wrapped with the URL in the message and the original
                // exception as inner exception, so the caller can see which address failed.
                throw new Exception(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Error opening webpage of contact support.\nURL={0}",
                        licensePage),
                    e);
            }
        }
    }
}
