using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using NetExtensions;

namespace TargetWizard.TargetModels
{
    internal class TargetModel : ITargetModel
    {
        public TargetModel(string name, string shortName, string detailedName, IDeviceIdentification deviceIdentification, string description, string category, string unavailableReason, string series, IEnumerable<object> options)
        {
            Name = name;
            ShortName = shortName;
            DetailedName = detailedName;
            DeviceIdentification = deviceIdentification;
            Description = description ?? string.Empty;
            Category = category;
            UnavailableReason = unavailableReason;
            Series = series;
            Options = (options ?? new object[0]).ToReadOnlyCollection();
        }

        public string Name { get; }

        public string ShortName { get; }

        public string DetailedName { get; }

        public IDeviceIdentification DeviceIdentification { get; }

        public string Description { get; }

        public string Category { get; }

        public string UnavailableReason { get; }

        public string Series { get; }

        public IList<object> Options { get; }
    }
}
