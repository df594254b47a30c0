/*
 * Provides the menu and batch command that imports a PLCopen XML file into the primary project.
 * From the menu, CreateBatchArguments asks for the file and the resulting path goes to
 * ExecuteBatch. ExecuteBatch checks the argument and the project and loads the file into an
 * XmlDocument. PLCopenXMLImporter then reads the document into its own model and imports that
 * model. One reporter collects the messages of both steps. Enabled and IsVisible limit the command
 * to the main menu, and only while a primary project is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Project > Import PLCopenXML: imports the objects of a PLCopen XML file into the primary
    /// project's active application (configurations at the project's top). The batch argument is
    /// the file's path; the messages of the import go to the message list.
    /// </summary>
    [TypeGuid("{d1a7f3c2-84e5-4b9a-a06f-3c52e8b1d947}")]
    public class ImportPLCopenXMLCommand : IStandardCommand
    {
        private static readonly Guid ProjectCommandCategoryGuid = new Guid("{7c2e4a19-5b3d-4e8f-a160-2d9b8c7e5f31}");

        public Guid Category
        {
            get { return ProjectCommandCategoryGuid; }
        }

        public string Name
        {
            get { return Resources.ImportPLCopenXMLCommand_Name; }
        }

        public string Description
        {
            get { return Resources.ImportPLCopenXMLCommand_Description; }
        }

        public string ToolTipText
        {
            get { return Name; }
        }

        public Icon SmallIcon
        {
            get { return Resources.PLCopenXML; }
        }

        public Icon LargeIcon
        {
            get { return Resources.PLCopenXML; }
        }

        public bool Enabled
        {
            // The command is enabled only while a primary project is open.
            get { return APEnvironment.Engine.Projects.PrimaryProject != null; }
        }

        public string[] BatchCommand
        {
            get { return new[] { "plcopenxml", "import" }; }
        }

        public bool IsVisible(bool bContextMenu)
        {
            // Never shown in context menus.
            return !bContextMenu;
        }

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        /// <summary>Asks for the file; null when the user cancels.</summary>
        public string[] CreateBatchArguments()
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = Resources.OpenFileDialogFilter;
                dialog.Title = Resources.OpenFileDialogTitle;
                return dialog.ShowDialog() == DialogResult.OK ? new[] { dialog.FileName } : null;
            }
        }

        public void ExecuteBatch(params string[] arguments)
        {
            // Anything other than exactly one argument throws, including two arguments, together
            // with the count that was received.
            if (arguments == null || arguments.Length != 1)
                throw new BatchTooFewArgumentsException(BatchCommand, arguments == null ? 0 : arguments.Length, 1);
            IProject project = APEnvironment.Engine.Projects.PrimaryProject;
            // Checked again because the batch path does not go through Enabled.
            if (project == null)
                throw new BatchException(BatchCommand, Resources.ImportError_ReadProjectStructure);

            var reporter = new PLCopenXMLImportReporter();
            var document = new XmlDocument();
            try
            {
                // A malformed document is reported and the method returns without importing
                // anything. Any exception other than XmlException leaves the method.
                document.Load(arguments[0]);
            }
            catch (XmlException ex)
            {
                reporter.ReportError(Resources.ImportError_InvalidFile2 + ": " + ex.Message);
                return;
            }

            var importer = new PLCopenXMLImporter();
            // Read runs before Import with the same reporter. The result goes into the primary
            // project's active application.
            importer.Import(project.Handle, project.ActiveApplication, importer.Read(document, reporter), reporter);
        }
    }
}
