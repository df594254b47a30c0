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
    /// Main menu command exporting the devices of the primary project
    /// </summary>
    [TypeGuid("{9ecea188-cfc9-4df2-848c-5650593715a9}")]
    public class ExportMainMenuCommand : IStandardCommand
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
                // Enabled only while a primary project is open, since the export reads from that
                // project.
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
            get { return Strings.ExportCommand_Name; }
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
            // Uses the same filter as the import dialog so exported files can be picked there
            // again.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = Strings.SaveFileDialog_Filter;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Exactly one non-empty path is returned, which is the only argument shape
                // ExecuteBatch acts on.
                return new string[] { saveFileDialog.FileName };
            }

            // Returning null when the dialog is cancelled leaves no path to export to.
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
            // Any other argument shape does nothing: no file is created or overwritten.
            if (arguments.Length == 1 && !string.IsNullOrEmpty(arguments[0]))
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;

                // The project can be closed between enabling the command and running it; in that
                // case nothing is written.
                if (project != null)
                {
                    IStoreExportableDeviceBinding storeExportableDeviceBinding =
                        ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IStoreExportableDeviceBinding>();
                    DeviceAdapter deviceAdapter = new DeviceAdapter();
                    // Each registered exportable binding type is added to the adapter so that
                    // LoadDevices can find devices of every type.
                    foreach (Type exportableDeviceBind in storeExportableDeviceBinding.GetTypes())
                    {
                        deviceAdapter.AddDeviceBindType(new Type[] { exportableDeviceBind });
                    }

                    int projectHandle = project.Handle;
                    // All matching devices of the primary project are loaded through the adapter
                    // for the export.
                    IEnumerable<IDeviceBinding> deviceBindings = deviceAdapter.LoadDevices(projectHandle, false, true);

                    CommonRoutines commonRoutines = new CommonRoutines();
                    // All devices end up in a single string, so one file holds the whole project's
                    // exportable devices.
                    string exportString = commonRoutines.Export(deviceBindings, true);

                    // Writing a one-element array stores the string followed by a line break and
                    // replaces any existing file. UTF-8 is also the encoding the import reads
                    // with.
                    File.WriteAllLines(arguments[0], new string[] { exportString }, Encoding.UTF8);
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
            // Shown only in the main menu and never in the tree's context menu.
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
