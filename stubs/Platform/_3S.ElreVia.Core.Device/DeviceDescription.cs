// Stand-in for the host platform: an installed device description, read from a plain XML file:
//   <DeviceDescription>
//     <DeviceIdentification><Type>4096</Type><Id>0001 0001</Id><Version>1.0.0.0</Version></DeviceIdentification>
//     <Name>A PLC</Name>
//     <DriverInfo />                       (only PLC devices have one)
//     <Parameter ParameterId="1" Type="INT" Channel="Input" IecAddress="%IW0">
//       <Name>Speed</Name><Default>0</Default><Min>0</Min><Max>100</Max><Unit>rpm</Unit>
//       <Enum Value="1">Slow</Enum> ...    (the choices of an enumeration parameter)
//     </Parameter>
//   </DeviceDescription>
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.Core.Device
{
    public class DeviceDescription : IDeviceDescription
    {
        public DeviceDescription(XElement root)
        {
            XElement identification = root.Element("DeviceIdentification");
            DeviceIdentification = new _3S.ElreVia.DeviceObject.DeviceIdentification
            {
                Type = (int)identification.Element("Type"),
                Id = (string)identification.Element("Id"),
                Version = (string)identification.Element("Version")
            };
            Name = (string)root.Element("Name");
            HasDriverInfo = root.Element("DriverInfo") != null;
            Parameters = root.Elements("Parameter").ToList();
        }

        public IDeviceIdentification DeviceIdentification { get; }

        public string Name { get; }

        public bool HasDriverInfo { get; }

        /// <summary>The Parameter elements, from which each new device builds its parameters.</summary>
        public IList<XElement> Parameters { get; }
    }
}
