// Stand-in for the host platform: an installed device description, read from a plain XML file:
//   <DeviceDescription>
//     <DeviceIdentification><Type>4096</Type><Id>0001 0001</Id><Version>1.0.0.0</Version></DeviceIdentification>
//       (a <ModuleId>0</ModuleId> in it describes a module of that device: a kind of device plugged below it)
//     <Name>A PLC</Name>                   (a Device element's hideInCatalogue="true" leaves it out of the catalogue)
//     <Category>4096</Category> ...        (the catalogue categories)
//     <Vendor>A vendor</Vendor>               (the device's vendor)
//     <Connector ModuleType="4096" Role="Child" Interface="Vendor.Bus" /> ...   (ids 1, 2, ... in order)
//       (a connector may hold Parameter elements, and a <Slot /> where it is plugged into its parent,
//        and <AllowedPage>PageId</AllowedPage> ... the editor pages it allows; Explicit="true" makes it an
//        object of its own below the device, an <Adapter /> holds the devices plugged below it;
//        InterfaceName="NET 1" is the interface's name as the user sees it, which names that object)
//       (a <ParameterSection><Name>Connectors</Name><Parameter ... /> ...</ParameterSection> holds the
//        parameters of a named section, those of its nested sections too)
//     <DriverInfo />                       (only PLC devices have one)
//     <Application />                      (a PLC that gets an application when it is added)
//     <FixedDevice Type="40064" Id="..." Version="..." Name="Bus" /> ... (devices the device brings below it)
//     <Parameter ParameterId="1" Type="INT" Channel="Input" IecAddress="%IW0">
//       (OfflineAccess="ReadWrite, Settable" / OnlineAccess="Read": the access rights, if not the default)
//       <Name>Speed</Name><Default>0</Default><Min>0</Min><Max>100</Max><Unit>rpm</Unit>
//       <Enum Value="1">Slow</Enum> ...    (the choices of an enumeration parameter; an Identifier="..." names one)
//       <Component Identifier="hsa" Type="BYTE"><Default>5</Default><Min>0</Min></Component> ... (of a structure;
//        a component of a structured type holds its own components)
//     </Parameter>
//     <AdditionalFile Key="Common.File.EDS.NativeDescription">Adapter.eds</AdditionalFile> ... (beside the description)
//     <Type Name="localTypes:Pair">STRUCT First : INT; Second : INT; END_STRUCT</Type> ... (the local types)
//     (a converter's description: <Types namespace="localTypes"><StructType name="Sync"><Component identifier="length"
//      type="std:UINT" /> ...</StructType></Types>, whose parameters of such a type give the components' values as
//      <Default><Element name="length">1</Element></Default>; see Parameter.FromDescription)
//     <TargetSetting Name="memory-layout\output-size">65536</TargetSetting> ... (the target settings of the device type)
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
            // A description a converter built holds the device in a Device element, its name in the device info.
            XElement device = root.Element("Device") ?? root;
            XElement identification = device.Element("DeviceIdentification");
            DeviceIdentification = identification.Element("ModuleId") == null ? new _3S.ElreVia.DeviceObject.DeviceIdentification
            {
                Type = (int)identification.Element("Type"),
                Id = (string)identification.Element("Id"),
                Version = (string)identification.Element("Version")
            } : new _3S.ElreVia.DeviceObject.ModuleIdentification
            {
                Type = (int)identification.Element("Type"),
                Id = (string)identification.Element("Id"),
                Version = (string)identification.Element("Version"),
                ModuleId = (string)identification.Element("ModuleId")
            };
            Name = (string)root.Element("Name") ?? (string)device.Element("DeviceInfo")?.Element("Name");
            HasDriverInfo = root.Element("DriverInfo") != null;
            HideInCatalogue = (bool?)device.Attribute("hideInCatalogue") ?? false;
            HasApplication = root.Element("Application") != null;
            FixedDevices = root.Elements("FixedDevice").Select(d => new KeyValuePair<IDeviceIdentification, string>(new _3S.ElreVia.DeviceObject.DeviceIdentification { Type = (int)d.Attribute("Type"), Id = (string)d.Attribute("Id"), Version = (string)d.Attribute("Version") }, (string)d.Attribute("Name"))).ToList();
            Parameters = root.Elements("Parameter").ToList();
            DeviceInfo = new DeviceInfo { Name = Name, Categories = root.Elements("Category").Select(c => (int)c).ToArray(), OrderNumber = (string)root.Element("OrderNumber"), Description = (string)root.Element("Description"), Vendor = (string)root.Element("Vendor") };
            foreach (XElement connector in device.Elements("Connector"))
            {
                var made = new Connector { ModuleType = (int)(connector.Attribute("ModuleType") ?? connector.Attribute("moduleType")), ConnectorRole = (ConnectorRole)System.Enum.Parse(typeof(ConnectorRole), (string)(connector.Attribute("Role") ?? connector.Attribute("role")) ?? "Child", true), Interface = (string)(connector.Attribute("Interface") ?? connector.Attribute("interface")), ConnectorId = Connectors.Count + 1 };
                foreach (XElement parameter in connector.Elements("Parameter"))
                {
                    made.Add(Parameter.FromDescription(parameter));
                }
                foreach (XElement section in connector.Elements("ParameterSection"))
                {
                    ParameterSection madeSection = made.AddSection((string)section.Element("Name"));
                    foreach (XElement parameter in section.Descendants("Parameter"))
                    {
                        Parameter madeParameter = Parameter.FromDescription(parameter);
                        madeParameter.Section = madeSection;
                        made.Add(madeParameter);
                    }
                }
                made.AllowedPages = connector.Elements("AllowedPage").Select(page => page.Value.Trim()).ToArray();
                made.IsExplicit = (bool?)connector.Attribute("Explicit") ?? false;
                made.VisibleInterfaceName = (string)connector.Attribute("InterfaceName");
                if (connector.Element("Adapter") != null)
                {
                    made.AdapterList.Add(new SlotAdapter());
                }
                if (connector.Element("Slot") != null)
                {
                    made.AdapterList.Add(new SlotAdapter(System.Guid.Empty));
                }
                Connectors.Add(made);
            }
            string folder = System.IO.Path.Combine(_3S.ElreVia.Core.Components.ComponentManager.Singleton.PlugInsFolder, "Devices");
            foreach (XElement file in root.Elements("AdditionalFile"))
            {
                DeviceInfo.AdditionalFiles[(string)file.Attribute("Key")] = new RepositoryFileReference(System.IO.Path.Combine(folder, file.Value.Trim()));
            }
            foreach (XElement type in root.Elements("Type"))
            {
                Types[(string)type.Attribute("Name")] = type.Value;
            }
            foreach (XElement setting in root.Elements("TargetSetting"))
            {
                TargetSettings[(string)setting.Attribute("Name")] = setting.Value.Trim();
            }
        }

        public IDeviceInfo DeviceInfo { get; }

        public ConnectorCollection Connectors { get; } = new ConnectorCollection();

        IConnectorCollection IDeviceDescription.Connectors => Connectors;

        public IDeviceIdentification DeviceIdentification { get; }

        public string Name { get; }

        public bool HasDriverInfo { get; }

        public bool HideInCatalogue { get; }

        /// <summary>The Parameter elements, from which each new device builds its parameters.</summary>
        public IList<XElement> Parameters { get; }

        /// <summary>
        /// A PLC whose description holds an Application element gets an application when it is added.
        /// </summary>
        public bool HasApplication { get; }

        /// <summary>The devices (and their names) the device brings below it when it is added.</summary>
        public IList<KeyValuePair<IDeviceIdentification, string>> FixedDevices { get; }

        /// <summary>The local types the description declares, by name.</summary>
        public IDictionary<string, string> Types { get; } = new Dictionary<string, string>();

        /// <summary>The target settings the description sets for its device type, by path.</summary>
        public IDictionary<string, string> TargetSettings { get; } = new Dictionary<string, string>();
    }
}
