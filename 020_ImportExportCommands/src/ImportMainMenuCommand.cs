namespace ImportExport.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    using _3S.ElreVia;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.DeviceObject;

    using CodeBase;
    using CodeBase.DeviceBinding;
    using CodeBase.Guids;

    /// <summary>
    /// Main menu command importing devices into the primary project
    /// </summary>
    [TypeGuid("{89ff3723-f506-45f3-832b-ec13d57e20c3}")]
    public class ImportMainMenuCommand : IStandardCommand
    {
        /// <summary>
        /// Gets a string with information on a command that can be executed in the batch-language
        /// </summary>
        public string[] BatchCommand
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the category of the command
        /// </summary>
        public Guid Category
        {
            get { return CommandCategoryGuids.DeviceCommandCategoryGuid; }
        }

        /// <summary>
        /// Gets a detailed description of any command
        /// </summary>
        public string Description
        {
            get { return null; }
        }

        /// <summary>
        /// Gets a value indicating whether to enable or disable this menu command, button or key.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // Enabled only while a primary project is open to import into.
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;

                return (project != null);
            }
        }

        /// <summary>
        /// Gets a 32x32 icon
        /// </summary>
        public Icon LargeIcon
        {
            get
            {
                return null; // No icon on button or menu item.
            }
        }

        /// <summary>
        /// Gets a string displayed on a button or menu item causing this command to be executed.
        /// </summary>
        public string Name
        {
            get { return Strings.ImportCommand_Name; }
        }

        /// <summary>
        /// Gets a 16x16 icon
        /// </summary>
        public Icon SmallIcon
        {
            get
            {
                return null; // No icon on button or menu item.
            }
        }

        /// <summary>
        /// Gets a string containing a short text introducing this command.
        /// </summary>
        public string ToolTipText
        {
            get { return null; }
        }

        /// <summary>
        /// Creates an array of string containing arguments from a batch command that can be executed in batch-mode
        /// </summary>
        /// <returns>Array of arguments</returns>
        public string[] CreateBatchArguments()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Shares the export filter so that files written by the export command are offered.
            openFileDialog.Filter = Strings.SaveFileDialog_Filter;
            // Several files can be picked at once; they are imported one after another.
            openFileDialog.Multiselect = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // All paths are packed into one argument, e.g. "C:\a.txt" and "C:\b.txt" become
                // "C:\a.txt;C:\b.txt". A file name may contain ';' too; ExecuteBatch joins such
                // parts back when it splits them apart again.
                string fileNames = string.Join(";", openFileDialog.FileNames);
                return new string[] { fileNames };
            }

            return null;
        }

        /// <summary>
        /// Gets called as soon as a command is integrated into the GUI.
        /// </summary>
        public void AddedToUI()
        {
        }

        /// <summary>
        /// Executes the command as part of a batch execution
        /// </summary>
        /// <param name="arguments">Array of arguments previously returned by <see cref="CreateBatchArguments"/></param>
        public void ExecuteBatch(string[] arguments)
        {
            // Only the single joined argument produced by CreateBatchArguments is handled; any
            // other shape imports nothing.
            if (arguments.Length == 1)
            {
                // A part that is no rooted path and follows one naming no existing file is joined
                // back to it, so "C:\a;b.txt" stays one name.
                List<string> fileNames = new List<string>();
                foreach (string part in arguments[0].Split(new char[] { ';' }))
                {
                    int last = fileNames.Count - 1;
                    if (last >= 0 && !Path.IsPathRooted(part) && !File.Exists(fileNames[last]))
                    {
                        fileNames[last] += ";" + part;
                    }
                    else
                    {
                        fileNames.Add(part);
                    }
                }

                // Files are imported in name order, not selection order. The comparison ignores
                // case, e.g. "b.txt", "A.txt" becomes "A.txt", "b.txt".
                fileNames.Sort(StringComparer.OrdinalIgnoreCase);

                foreach (string fileName in fileNames)
                {
                    string exportString = File.ReadAllText(fileName, Encoding.UTF8);
                    // The file name including its extension is passed to Import as the device
                    // name.
                    string deviceName = Path.GetFileName(fileName);

                    // The project and the binding types are looked up again for every file rather
                    // than once before the loop.
                    IProject project = SystemInstances.Engine.Projects.PrimaryProject;
                    IStoreExportableDeviceBinding storeExportableDeviceBinding = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>();
                    CommonRoutines commonRoutines = new CommonRoutines();
                    string errorMessage = commonRoutines.Import(deviceName, exportString, project.Handle, storeExportableDeviceBinding.GetTypes(), Guid.Empty);

                    // A non-empty message means the import failed, so the remaining files are
                    // skipped. This loop does not undo files imported before the failure.
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        SystemInstances.Engine.MessageService.Error(errorMessage);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks if this object is visible in the GUI, call after UserInterfaceChanged.
        /// </summary>
        /// <param name="bContextMenu">If True, the method is called for context menus (within the tree) if False then the method is called for menus (open menu).</param>
        /// <returns>True, if the command is visible otherwise False.</returns>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Hungarian notation is used by the interface.")]
        public bool IsVisible(bool bContextMenu)
        {
            return !bContextMenu;
        }

        /// <summary>
        /// Gets called as soon as a command is removed from the GUI.
        /// </summary>
        public void RemovedFromUI()
        {
        }
    }
}
