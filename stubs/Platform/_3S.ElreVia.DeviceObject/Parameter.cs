// Stand-in for the host platform: the rest of a device parameter: ranges (min/max), the choices of
// an enumeration, the driver-facing details, and a parameter made from its device description.
using System;
using System.Linq;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;

namespace _3S.ElreVia.DeviceObject
{
    public partial class Parameter : IParameter10, IDataElement8
    {
        public string Unit { get; set; } = string.Empty;

        public long LanguageModelPositionId { get; set; }

        public string UserComment { get; set; } = string.Empty;

        public string MinValue { get; set; }

        public string MaxValue { get; set; }

        public bool IsRangeType => MinValue != null || MaxValue != null;

        public bool Download { get; set; } = true;

        public bool IsUnion => false;

        public DiagType DiagType => DiagType.NoDiag;

        public string IecType => BaseType;

        public string ParamType => BaseType;

        public IDataElement this[string stIdentifier]
        {
            get
            {
                if (SubElements == null || !SubElements.Contains(stIdentifier))
                    throw new ArgumentException("The parameter " + Identifier + " has no sub-element " + stIdentifier + ".");
                return SubElements[stIdentifier];
            }
        }

        /// <summary>
        /// A watch of the parameter on the in-process device of the device object that holds it (the device a
        /// login connects): it reads and writes the parameter's value there.
        /// </summary>
        public IOnlineVarRef CreateWatch(bool bClientControlled)
        {
            var objects = ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<ObjectManager>().First();
            foreach (int handle in objects.ProjectHandles)
            {
                foreach (Guid guid in objects.GetAllObjects(handle))
                {
                    if (objects.GetObjectToRead(handle, guid).Object is DeviceObject device
                        && device.DeviceParameterSet.Cast<object>().Concat(device.Connectors.SelectMany(c => c.HostParameterSet.Cast<object>())).Contains(this))
                    {
                        var online = (OnlineDevice)ComponentManager.Singleton.GetSystemInstance<IOnlineManager>().GetOnlineDevice(guid);
                        return new OnlineVarRef(Id, online, BaseType.Substring(BaseType.IndexOf(':') + 1), Value);
                    }
                }
            }
            throw new InvalidOperationException("The parameter " + Identifier + " is on no device of an open project.");
        }

        /// <summary>The choice whose value is the given text; null and index -1 if none is.</summary>
        public IEnumerationValue GetEnumerationValue(string stValue, out int nIndex)
        {
            nIndex = Array.FindIndex(EnumerationValues, e => GetValueForEnumeration(e) == stValue);
            return nIndex < 0 ? null : EnumerationValues[nIndex];
        }

        public int GetValueEnumerationIndex()
        {
            GetEnumerationValue(Value, out int nIndex);
            return nIndex;
        }

        /// <summary>
        /// A parameter as a device description's Parameter element gives it (see DeviceDescription):
        /// its value starts as the default; an I/O channel gets an I/O mapping (its address automatic).
        /// </summary>
        public static Parameter FromDescription(XElement description)
        {
            var parameter = new Parameter
            {
                Id = (long)description.Attribute("ParameterId"),
                Description = (string)description.Element("Description") ?? string.Empty,
                Unit = (string)description.Element("Unit") ?? string.Empty,
                BaseType = (string)description.Attribute("Type") ?? string.Empty,
                DefaultValue = (string)description.Element("Default") ?? string.Empty,
                MinValue = (string)description.Element("Min"),
                MaxValue = (string)description.Element("Max"),
                OfflineAccess = AccessRight.ReadWrite,
                OnlineAccess = AccessRight.Read,
                EnumerationValues = description.Elements("Enum").Select(e => (IEnumerationValue)new EnumerationChoice((string)e.Attribute("Value"), e.Value, (string)e.Attribute("Identifier"))).ToArray()
            };
            parameter.Identifier = "Param" + parameter.Id;
            parameter.VisibleName = (string)description.Element("Name") ?? parameter.Identifier;
            parameter.Value = parameter.DefaultValue;
            parameter.EnumerationValue = parameter.GetEnumerationValue(parameter.Value, out int _) ?? parameter.EnumerationValues.FirstOrDefault();
            ChannelType channel;
            parameter.ChannelType = Enum.TryParse((string)description.Attribute("Channel"), out channel) ? channel : ChannelType.None;
            if (parameter.ChannelType != ChannelType.None)
                parameter.IoMapping = new ChannelMapping { IecAddress = (string)description.Attribute("IecAddress") ?? string.Empty };
            parameter.BitSize = BitSizeOf(parameter.BaseType);
            AccessRight offline;
            if (Enum.TryParse((string)description.Attribute("OfflineAccess"), out offline))
                parameter.OfflineAccess = offline;
            AccessRight online;
            if (Enum.TryParse((string)description.Attribute("OnlineAccess"), out online))
            {
                parameter.OnlineAccess = online;
                parameter.CanWatch = online != AccessRight.None;
            }
            // its custom items: the elements its Custom element holds
            foreach (XElement item in description.Elements("Custom").Elements())
                ((CustomItemList)parameter.CustomItems).Add(item.ToString(), -1);
            AddComponents(parameter, description);
            return parameter;
        }

        /// <summary>
        /// The Component elements of the description as sub-elements, each with its own components. Of a type that
        /// the description's Types section declares as a structure (a converter's description:
        /// <c>&lt;Types namespace="localTypes"&gt;&lt;StructType name="Sync"&gt;&lt;Component identifier="length" type="std:UINT"&gt;</c>,
        /// the type named with or without that namespace), the components are the type's, each valued by the
        /// description's <c>&lt;Default&gt;&lt;Element name="length"&gt;1&lt;/Element&gt;</c>, else by its own default.
        /// </summary>
        private static void AddComponents(Parameter parent, XElement description)
        {
            XElement types = description.AncestorsAndSelf().Last().Element("Types");
            string type = (string)(description.Attribute("Type") ?? description.Attribute("type"));
            XElement structType = types?.Elements("StructType").FirstOrDefault(t => type == (string)t.Attribute("name") || type == (string)types.Attribute("namespace") + ":" + (string)t.Attribute("name"));
            foreach (XElement component in description.Elements("Component").Concat(structType?.Elements("Component") ?? Enumerable.Empty<XElement>()))
            {
                string identifier = (string)(component.Attribute("Identifier") ?? component.Attribute("identifier"));
                string value = (string)description.Element("Default")?.Elements("Element").FirstOrDefault(e => (string)e.Attribute("name") == identifier)
                    ?? (string)component.Element("Default") ?? string.Empty;
                Parameter element = parent.AddSubElement(identifier, (string)(component.Attribute("Type") ?? component.Attribute("type")) ?? string.Empty, value);
                element.DefaultValue = value;
                element.MinValue = (string)component.Element("Min");
                element.MaxValue = (string)component.Element("Max");
                AddComponents(element, component);
            }
        }

        /// <summary>The bits of an elementary type ("std:" prefix or not), or of an array "ARRAY [a..b] OF type"; 1 for others.</summary>
        private static long BitSizeOf(string type)
        {
            var array = System.Text.RegularExpressions.Regex.Match(type, @"^ARRAY\s*\[\s*(-?\d+)\s*\.\.\s*(-?\d+)\s*\]\s*OF\s+(.+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (array.Success)
                return (long.Parse(array.Groups[2].Value) - long.Parse(array.Groups[1].Value) + 1) * BitSizeOf(array.Groups[3].Value.Trim());
            switch (type.Substring(type.IndexOf(':') + 1).ToUpperInvariant())
            {
                case "BYTE": case "SINT": case "USINT": return 8;
                case "WORD": case "INT": case "UINT": return 16;
                case "DWORD": case "DINT": case "UDINT": case "REAL": return 32;
                case "LWORD": case "LINT": case "ULINT": case "LREAL": return 64;
                default: return 1;
            }
        }

        private sealed class EnumerationChoice : IEnumerationValue
        {
            internal EnumerationChoice(string value, string visibleName, string identifier = null)
            {
                Value = value;
                VisibleName = visibleName;
                Identifier = identifier ?? value;
            }

            public object Value { get; }

            public string VisibleName { get; }

            /// <summary>The description's identifier of the value, else its value.</summary>
            public string Identifier { get; }

            public string Description => VisibleName;
        }

        private sealed class ChannelMapping : IIoMapping
        {
            public string IecAddress { get; set; }

            public bool AutomaticIecAddress { get; set; } = true;

            public string Variable { get; set; } = string.Empty;

            public IVariableMappingCollection VariableMappings { get; } = new VariableMappingCollection();
        }
    }
}
