// Stand-in for the host platform: the scan for devices. On the device selected in the project it
// asks the registered scanner factory that accepts the device's type, has the device's in-process
// device scan below it (the factory arranges what was found where it arranges a tree), shows the
// devices found and adds the chosen ones below the device. Batch arguments: project handle, device
// guid, [names of the found devices to add, one each (none: all)]. A found device no installed description
// matches is shown, not added.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceScan
{
    [TypeGuid("{8d41e6a2-0b7c-4f39-a5e2-6c9f13b7d085}")]
    public class ScanForDevicesCommand : IStandardCommand
    {
        private static readonly string[] BATCH_COMMAND = { "device", "scan" };

        public Guid Category => new Guid("{3b0d1a57-8c4e-4f2a-a6d9-5e7c1b2f9d60}");

        public string Name => "Scan for Devices...";

        public string Description => "Scans the network of the selected device and adds the devices found below it.";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => SelectedDevice(out int projectHandle, out Guid deviceGuid) && FindScanner(projectHandle, deviceGuid) != null;

        public string[] BatchCommand => BATCH_COMMAND;

        public string[] CreateBatchArguments()
        {
            if (!SelectedDevice(out int projectHandle, out Guid deviceGuid))
                return null;
            List<IScannedDevice> found = Scan(projectHandle, deviceGuid);
            using (var dialog = new Form { Text = "Scan for Devices", Size = new Size(500, 360), StartPosition = FormStartPosition.CenterParent })
            {
                var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                foreach (IScannedDevice device in found)
                    list.Items.Add(device.DeviceName + " (" + device.DeviceTypeName + ")", device.DevDesc != null);
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var add = new Button { Text = "Add to project", DialogResult = DialogResult.OK, Width = 110 };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(add);
                dialog.Controls.Add(list);
                dialog.Controls.Add(buttons);
                dialog.AcceptButton = add;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog() != DialogResult.OK || list.CheckedIndices.Count == 0)
                    return null;
                var arguments = new List<string> { projectHandle.ToString(CultureInfo.InvariantCulture), deviceGuid.ToString() };
                arguments.AddRange(list.CheckedIndices.Cast<int>().Select(index => found[index].DeviceName));
                return arguments.ToArray();
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException(nameof(arguments));
            if (arguments.Length < 2)
                throw new BatchTooFewArgumentsException(BATCH_COMMAND, arguments.Length, 2);
            int projectHandle = int.Parse(arguments[0], CultureInfo.InvariantCulture);
            Guid deviceGuid = new Guid(arguments[1]);
            List<string> names = arguments.Skip(2).ToList();
            var add = new AddDeviceCommand();
            foreach (IScannedDevice device in Scan(projectHandle, deviceGuid))
            {
                // Each name given takes one found device of that name.
                if (device.DevDesc != null && (arguments.Length == 2 || names.Remove(device.DeviceName)))
                {
                    var ident = device.DevDesc.DeviceIdentification;
                    add.ExecuteBatch(new[] { arguments[0], deviceGuid.ToString(), "-1", ident.Type.ToString(CultureInfo.InvariantCulture), ident.Id, ident.Version, device.DeviceName });
                }
            }
        }

        public bool IsVisible(bool bContextMenu) => true;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        /// <summary>The devices the in-process device of the device finds below it, as the scanner arranges them.</summary>
        private static List<IScannedDevice> Scan(int projectHandle, Guid deviceGuid)
        {
            IDeviceScannerFactory scanner = FindScanner(projectHandle, deviceGuid);
            if (scanner == null)
                throw new InvalidOperationException("No device scanner accepts the selected device.");
            var online = (OnlineDevice)ComponentManager.Singleton.GetSystemInstance<OnlineManager>().GetOnlineDevice(deviceGuid);
            List<IScannedDevice> found = online.ScanDevices();
            return scanner is IDeviceScannerTree tree ? tree.ScanDevicesToTree(found) : found;
        }

        /// <summary>The registered scanner factory that is enabled for the device's type, or null.</summary>
        private static IDeviceScannerFactory FindScanner(int projectHandle, Guid deviceGuid)
        {
            var objectManager = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            if (!(objectManager.GetObjectToRead(projectHandle, deviceGuid).Object is IDeviceObject device))
                return null;
            foreach (Guid typeGuid in ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IDeviceScannerFactory).FullName))
            {
                var factory = (IDeviceScannerFactory)ComponentManager.Singleton.CreateInstance(typeGuid);
                if (factory.Enabled(device.DeviceIdentification.Type, out bool _))
                    return factory;
            }
            return null;
        }

        /// <summary>The one node selected in the primary project, if it is an object.</summary>
        private static bool SelectedDevice(out int projectHandle, out Guid deviceGuid)
        {
            IProject project = ComponentManager.Singleton.GetSystemInstance<IEngine>().Projects.PrimaryProject;
            ISVNode[] nodes = project?.SelectedSVNodes;
            projectHandle = project?.Handle ?? -1;
            deviceGuid = nodes != null && nodes.Length == 1 ? nodes[0].ObjectGuid : Guid.Empty;
            return deviceGuid != Guid.Empty;
        }
    }
}
