/*
 * Help-menu command that opens the release notes RTF file from the product's root folder in a
 * modal form. If the file is missing, it shows an error box instead.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase;
using Evsatro.Forms.Rnotes;
using Evsatro.Resources;
using Evsatro.Utilities;
using Strings = Evsatro.Resources.Strings;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{eb9059c4-92e9-41fc-ae25-e3818083b7bc}")]
    public class ReleaseNotesCommand : IStandardCommand
    {
        private const string ReleaseNotesFolder = "Release Notes";

        private const string ReleaseNotesFile = "ReleaseNotes.rtf";
        public Guid Category => CodesysGuids.HelpMenuCategory;

        public string Name => Strings.ReleaseNotes_CommandName;

        public string Description => Strings.ReleaseNotes_Description;

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => true;

        public string[] BatchCommand => null;

        public string[] CreateBatchArguments()
        {
            // Takes no batch arguments, and ExecuteBatch ignores whatever it receives.
            return Array.Empty<string>();
        }

        public void ExecuteBatch(string[] arguments)
        {
            // Resolves to RootFolder\Release Notes\ReleaseNotes.rtf.
            string releaseNotesPath = Path.Combine(ProductDef.RootFolder, ReleaseNotesFolder, ReleaseNotesFile);

            // A missing file shows an error and returns before any form is created.
            if (!File.Exists(releaseNotesPath))
            {
                MessageBox.Show(Strings.ReleaseNotes_FileError, Strings.BugReport_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The using block disposes the form once the modal dialog closes.
            using (ReleaseNotesForm releaseNotes = new ReleaseNotesForm(releaseNotesPath))
            {
                releaseNotes.ShowDialog();
            }
        }

        /// <summary>
        /// Shown in the regular menu but never in context menus.
        /// </summary>
        public bool IsVisible(bool bContextMenu)
        {
            return !bContextMenu;
        }

        public void RemovedFromUI()
        {
            //Implementation not needed
        }

        public void AddedToUI()
        {
            //Implementation not needed
        }
    }
}
