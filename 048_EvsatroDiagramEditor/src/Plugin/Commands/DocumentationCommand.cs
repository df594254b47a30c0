namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Security.Permissions;

    using Evsatro.Utilities;

    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    using Resources = Evsatro.Resources.Strings;

    /// <summary>
    /// Command for displaying documentation.
    /// </summary>
    /// <remarks>
    /// It opens a corresponding url, which displays device specific documentation.
    /// </remarks>
    [TypeGuid("{3B806148-0ACF-475E-976D-39B966DE0FD1}")]
    public class DocumentationCommand : IListCommand
    {
        #region Fields

        /// <summary>
        /// The dummy batch command identifiers.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new[]
        {
                                                                             "help",
                                                                             "documentation"
                                                                         };

        #endregion

        #region Properties

        /// <summary>
        /// Gets an array of dummy strings. Not intended to be used for anything.
        /// </summary>
        /// <value>The batch command guid.</value>
        public string[] BatchCommand
        {
            // These two strings only name the batch command in the exceptions thrown below.
            get { return DummyBatchCommandIdentifiers; }
        }

        /// <summary>
        /// Gets the command category guid.
        /// </summary>
        /// <value>The command category guid.</value>
        public Guid Category
        {
            get { return CodesysGuids.HelpMenuCategory; }
        }

        /// <summary>
        /// Gets <see cref="DocumentationCommand"/> description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return Resources.DocumentationCommand_Descripition; }
        }

        /// <summary>
        /// Gets the name of <see cref="DocumentationCommand"/>.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return Resources.DocumentationCommand_Name;
            }
        }

        /// <summary>
        /// Gets the tool tip text associated with <see cref="DocumentationCommand"/>.
        /// </summary>
        /// <value>The tool tip text.</value>
        public string ToolTipText
        {
            get { return Resources.DocumentationCommand_ToolTipText; }
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="DocumentationCommand"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get
            {
                if (MasterToolOEMCustomization.Options.ProgrammingManualPage == "http://localhost"
                    && MasterToolOEMCustomization.Options.UserManualPage == "http://localhost"
                    && MasterToolOEMCustomization.Options.SpecificationsPage == "http://localhost")
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets <see cref="DocumentationCommand"/> icon.
        /// </summary>
        /// <value>The small icon.</value>
        public Icon SmallIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets <see cref="DocumentationCommand"/> icon.
        /// </summary>
        /// <value>The large icon.</value>
        public Icon LargeIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the subcommands, which shall appear in the user interface.
        /// Those strings are needed when the command shall be shown as a (context) menu.
        /// </summary>
        /// <value>The sub commands.</value>
        /// <remarks>The context menu is created based on the values returned from this property.</remarks>
        public string[] Subcommands
        {
            get
            {
                // Only configured pages are listed, in this order: specifications, programming
                // manual, user manual. The batch index refers to this filtered list, not to a
                // fixed position.
                List<string> subCommands = new List<string>();
                
                if (MasterToolOEMCustomization.Options.SpecificationsPage != "http://localhost")
                {
                    subCommands.Add(Resources.DocumentationCommand_Specifications);
                }

                if (MasterToolOEMCustomization.Options.ProgrammingManualPage != "http://localhost")
                {
                    subCommands.Add(Resources.DocumentationCommand_ProgrammingManual);
                }

                if (MasterToolOEMCustomization.Options.UserManualPage != "http://localhost")
                {
                    subCommands.Add(Resources.DocumentationCommand_UserManual);
                }

                return subCommands.ToArray();
            }
        }
        #endregion

        #region Public methods

        /// <summary>Called after the command has been added to the UI.</summary>
        public void AddedToUI()
        {
        }

        /// <summary>Called after the command has just been removed from the UI.</summary>
        public void RemovedFromUI()
        {
        }

        /// <summary>Determines whether the command needs to be visible depending on the caller is a context menu.</summary>
        /// <param name="bContextMenu">if set to <c>true</c> [b context menu].</param>
        /// <returns><c>true</c> if visible; otherwise <c>false</c></returns>
        public bool IsVisible(bool bContextMenu)
        {
            return !bContextMenu;
        }

        /// <summary>
        /// Executes Documentation command with specified parameters.
        /// </summary>
        /// <param name="arguments"><b>nIndex</b> of the Documentation command.</param>
        /// <exception cref="ArgumentNullException"><para><paramref name="arguments"/> is a null reference.</para></exception>
        /// <exception cref="BatchTooManyArgumentsException">If more as one argument given.</exception>
        /// <exception cref="BatchInteractiveException">If <see cref="ISystemEngineServices.Frame"/> is <see langword="null"/>.</exception>
        /// <exception cref="BatchWrongArgumentTypeException">If argument can not be converted to <see cref="Int32"/>.</exception>
        /// <permission cref="System.Security.Permissions.SecurityPermission">For executing as a batch command. Implies the right to control the execution of threads. Requires for Full-Trust. Demand value: LinkDemand; Flags:UnmanagedCode.</permission>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null) throw new ArgumentNullException("arguments");
            // A null array is rejected above. An empty array passes this check but fails at
            // arguments[0] in the parse below.
            if (arguments.Length > 1)
            {
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);
            }
            if (SystemInstances.Engine.Frame == null)
            {
                throw new BatchInteractiveException(BatchCommand);
            }

            // convert arguments:
            int index = -1;
            try
            {
                // The parsed value is not range-checked. An index outside Subcommands throws
                // ArgumentOutOfRangeException.
                index = int.Parse(arguments[0], CultureInfo.InvariantCulture);
            }
            catch
            {
                throw new BatchWrongArgumentTypeException(BatchCommand, 0, typeof(int).FullName);
            }

            string url = string.Empty;

            // The subcommand is matched by its localized display text. Two resources with equal
            // text would resolve to the first branch.
            if (Subcommands[index] == Resources.DocumentationCommand_Specifications)
            {
                url = MasterToolOEMCustomization.Options.SpecificationsPage;
            }
            else if (Subcommands[index] == Resources.DocumentationCommand_ProgrammingManual)
            {
                url = MasterToolOEMCustomization.Options.ProgrammingManualPage;
            }
            else if (Subcommands[index] == Resources.DocumentationCommand_UserManual)
            {
                url = MasterToolOEMCustomization.Options.UserManualPage;
            }

            if (!string.IsNullOrEmpty(url))
            {
                DocumentationCommand.OpenUrl(url);
            }
        }

        /// <summary>
        /// Creates the batch arguments for batch command .
        /// </summary>
        /// <param name="nIndex">The index of the sub command .</param>
        /// <returns>Returns the command line arguments for batch command.</returns>
        public string[] CreateBatchArguments(int nIndex)
        {
            // Invariant culture keeps the index text identical for the int.Parse in ExecuteBatch.
            return new[] { nIndex.ToString(CultureInfo.InvariantCulture) };
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Internal function to open a web page in the systems default browser
        /// </summary>
        /// <param name="url">The url of the webpage</param>
        private static void OpenUrl(string url)
        {
            try
            {
                // With UseShellExecute at its .NET Framework default of true, the URL is passed to
                // the shell, which opens it in the default browser.
                ProcessStartInfo startInfo = new ProcessStartInfo(url);
                startInfo.WindowStyle = ProcessWindowStyle.Normal;
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                // The failure is rethrown with the URL added and the original exception as its
                // inner exception.
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Error opening webpage.\nURL={0}", url), ex);
            }
        }
        #endregion
    }
}
