/*
 * Exports the EDS of an EtherNet/IP adapter device as a host command that runs from the menu or in
 * batch mode. From the menu, CreateBatchArguments finds the adapter and asks for a file, and its
 * three strings are the arguments ExecuteBatch expects. In batch mode the same three arguments
 * come from outside. Both paths find the adapter through GetAdapterConnector, which reads the
 * object and picks its connector of the adapter module type. EdsExport then writes the file.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
    /// <summary>
    /// Exports the EDS of a local EtherNet/IP adapter (EdsExport). Batch arguments: project handle,
    /// adapter object guid, file name. From the menu it exports the first adapter of the primary
    /// project into the file the user picks.
    /// </summary>
    [TypeGuid("{8C2B6E1F-3D47-4A95-B0E2-6F1D9C7A4B83}")]
    public class ExportEdsCommand : IStandardCommand
    {
        /// <summary>
        /// The words that name this command in batch mode; they are also passed to the argument
        /// count errors.
        /// </summary>
        private static readonly string[] BATCH_COMMAND = { "cip", "exporteds" };

        /// <summary>The host's device menu.</summary>
        private static readonly Guid DEVICE_COMMAND_CATEGORY = new Guid("{3b0d1a57-8c4e-4f2a-a6d9-5e7c1b2f9d60}");

        public Guid Category
        {
            get { return DEVICE_COMMAND_CATEGORY; }
        }

        public string Name
        {
            get { return "Export EDS..."; }
        }

        public string Description
        {
            get { return "Exports the EDS of the local EtherNet/IP adapter."; }
        }

        public string ToolTipText
        {
            get { return Name; }
        }

        public Icon SmallIcon
        {
            get { return null; }
        }

        public Icon LargeIcon
        {
            get { return null; }
        }

        public bool Enabled
        {
            // Enabled only when a primary project exists, which CreateBatchArguments relies on
            // when it reads that project's handle.
            get { return APEnvironment.Engine.Projects.PrimaryProject != null; }
        }

        public string[] BatchCommand
        {
            get { return BATCH_COMMAND; }
        }

        public string[] CreateBatchArguments()
        {
            int nProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            // Reads the project's objects in turn until one has an adapter connector; with none,
            // FirstOrDefault yields Guid.Empty.
            Guid adapter = APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle).FirstOrDefault(g => GetAdapterConnector(nProjectHandle, g) != null);
            if (adapter == Guid.Empty)
            {
                APEnvironment.MessageService.Error(Strings.ExportEDSDevdescMissing, "ExportEDSDevdescMissing");
                return null;
            }
            using (var dialog = new SaveFileDialog { Filter = "EDS (*.eds)|*.eds" })
            {
                // Cancelling the file dialog returns null, as a missing adapter does.
                if (dialog.ShowDialog() != DialogResult.OK)
                    return null;
                // The handle is written with the invariant culture so that ExecuteBatch's
                // invariant parse reads it back.
                return new[] { nProjectHandle.ToString(CultureInfo.InvariantCulture), adapter.ToString(), dialog.FileName };
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException("arguments");
            // Exactly three arguments are accepted: the project handle, the object guid and the
            // file name.
            if (arguments.Length < 3)
                throw new BatchTooFewArgumentsException(BATCH_COMMAND, arguments.Length, 3);
            if (arguments.Length > 3)
                throw new BatchTooManyArgumentsException(BATCH_COMMAND, arguments.Length, 3);
            // Text that is not a number or not a guid makes int.Parse or the Guid constructor
            // throw a FormatException.
            IConnector connector = GetAdapterConnector(int.Parse(arguments[0], CultureInfo.InvariantCulture), new Guid(arguments[1]));
            if (connector == null)
                throw new ArgumentException("The object is no EtherNet/IP adapter.");
            new EdsExport(connector).Export(arguments[2]);
        }

        /// <summary>The adapter connector of the object, or null.</summary>
        private static IConnector GetAdapterConnector(int nProjectHandle, Guid objectGuid)
        {
            IDeviceObject device = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, objectGuid).Object as IDeviceObject;
            // An object that is not a device gives null, and so does a device without a connector
            // of the adapter type.
            return device == null ? null : device.Connectors.Cast<IConnector>().FirstOrDefault(c => c.ModuleType == CIPConstants.ETHERNETIPADAPTER_TYPE);
        }

        public bool IsVisible(bool bContextMenu)
        {
            // Offered in the main menu but not in context menus.
            return !bContextMenu;
        }

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }
    }
}
