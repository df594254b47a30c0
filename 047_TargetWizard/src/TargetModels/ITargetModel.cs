using System.Collections.Generic;
using _3S.ElreVia.Core.Device;

namespace TargetWizard.TargetModels
{
    /// <summary>
    /// A target the wizard offers.
    /// </summary>
    public interface ITargetModel
    {
        string Name { get; }

        string ShortName { get; }

        string DetailedName { get; }

        IDeviceIdentification DeviceIdentification { get; }

        string Description { get; }

        string Category { get; }

        string UnavailableReason { get; }

        string Series { get; }

        IList<object> Options { get; }
    }
}
