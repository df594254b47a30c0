// Stand-in for the host platform: the command that updates a device of a project to an installed
// description (the device manager's "update device"). Batch arguments: project handle, device object
// guid, device type, id, version.
using System;
using System.Drawing;
using System.Globalization;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{4F6A2D81-C3B5-4E07-9A1C-7D2E8B5F0A64}")]
    public class UpdateDeviceCommand : IStandardCommand
    {
        private readonly string[] _batchCommand;

        private readonly int _typeArgument;

        private readonly int _objectArgument;

        public UpdateDeviceCommand()
            : this(new[] { "device", "update" }, "Update Device", "Updates a device of the project to an installed description.", 2, 1)
        {
        }

        /// <summary>A command of this kind whose batch arguments hold the device type, id and version from
        /// <paramref name="typeArgument"/> on and the device object guid at <paramref name="objectArgument"/>.</summary>
        protected UpdateDeviceCommand(string[] batchCommand, string name, string description, int typeArgument, int objectArgument)
        {
            _batchCommand = batchCommand;
            Name = name;
            Description = description;
            _typeArgument = typeArgument;
            _objectArgument = objectArgument;
        }

        public Guid Category => Guid.Empty;

        public string Name { get; }

        public string Description { get; }

        public string ToolTipText => Name;

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public bool Enabled => true;

        public string[] BatchCommand => _batchCommand;

        public string[] CreateBatchArguments()
        {
            return new string[0];
        }

        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException(nameof(arguments));
            if (arguments.Length < 5)
                throw new BatchTooFewArgumentsException(_batchCommand, arguments.Length, 5);
            if (arguments.Length > 5)
                throw new BatchTooManyArgumentsException(_batchCommand, arguments.Length, 5);
            var identification = new DeviceIdentification { Type = int.Parse(arguments[_typeArgument], CultureInfo.InvariantCulture), Id = arguments[_typeArgument + 1], Version = arguments[_typeArgument + 2] };
            var description = ComponentManager.Singleton.GetSystemInstance<IDeviceRepository>().GetDevice(identification) as DeviceDescription;
            if (description == null)
                throw new ArgumentException("The device " + identification.Id + " " + identification.Version + " is not installed.");
            var manager = (DeviceManager)ComponentManager.Singleton.GetSystemInstance<IDeviceManager>();
            manager.UpdateDevice(int.Parse(arguments[0], CultureInfo.InvariantCulture), new Guid(arguments[_objectArgument]), DeviceObject.FromDescription(description));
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
