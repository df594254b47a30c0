using System.Globalization;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;
using CdsObjectsHelper.Devices.Services;
using CommunityToolkit.Diagnostics;

namespace DeviceService.Services
{
    /// <summary>
    /// Reads the Type, Id and Version attributes of a device element; the version may be left out.
    /// </summary>
    [TypeGuid("{3F6A1D2B-7C84-4E95-A1B6-C7D8E9F0A1B2}")]
    internal class CreateMatchDeviceCriteria : ICreateMatchDeviceCriteria
    {
        public MatchDeviceCriteria Execute(XElement deviceXml)
        {
            Guard.IsNotNull(deviceXml, nameof(deviceXml));

            var type = int.Parse((string)deviceXml.Attribute("Type"), CultureInfo.InvariantCulture);
            return new MatchDeviceFactory().Create(type, (string)deviceXml.Attribute("Id"), (string)deviceXml.Attribute("Version"));
        }
    }
}
