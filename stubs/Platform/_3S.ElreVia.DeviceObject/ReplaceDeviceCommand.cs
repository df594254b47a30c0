// Stand-in for the host platform: the command that replaces a device of a project by another
// installed description (the device tree's "replace device"); the object keeps its place and guid.
// Batch arguments: project handle, device type, id, version, device object guid.
using System;
using System.Drawing;
using System.Globalization;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{361c88a2-559e-4893-9fc5-c2fc635dcbc4}")]
    public class ReplaceDeviceCommand : IStandardCommand
    {
        private static readonly string[] BATCH_COMMAND = { "device", "replace" };

        public Guid Category => Guid.Empty;

        public string Name => "Replace Device";

        public string Description => "Replaces a device of the project by another installed description.";

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => true;

        public string[] BatchCommand => BATCH_COMMAND;

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException(nameof(arguments));
            if (arguments.Length < 5)
                throw new BatchTooFewArgumentsException(BATCH_COMMAND, arguments.Length, 5);
            if (arguments.Length > 5)
                throw new BatchTooManyArgumentsException(BATCH_COMMAND, arguments.Length, 5);
            var identification = new DeviceIdentification { Type = int.Parse(arguments[1], CultureInfo.InvariantCulture), Id = arguments[2], Version = arguments[3] };
            var description = ComponentManager.Singleton.GetSystemInstance<IDeviceRepository>().GetDevice(identification) as DeviceDescription;
            if (description == null)
                throw new ArgumentException("The device " + identification.Id + " " + identification.Version + " is not installed.");
            var manager = (DeviceManager)ComponentManager.Singleton.GetSystemInstance<IDeviceManager>();
            manager.UpdateDevice(int.Parse(arguments[0], CultureInfo.InvariantCulture), new Guid(arguments[4]), DeviceObject.FromDescription(description));
        }

        public bool IsVisible(bool bContextMenu) => false;

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }
    }
}
