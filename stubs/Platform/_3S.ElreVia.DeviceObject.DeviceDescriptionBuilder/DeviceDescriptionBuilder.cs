// Stand-in for the host platform: the device description builder. Collects what the converter adds
// and writes it as one device description XML document.
using System.IO;
using System.Xml.Linq;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder
{
    [TypeGuid("{7BAC9D1C-3D8C-4ce4-B614-108CF39EEEF3}")]
    public class DeviceDescriptionBuilder : IBuilder3
    {
        private readonly XElement _strings = new XElement("Strings");
        private readonly XElement _types = new XElement("Types");
        private readonly XElement _files = new XElement("Files");
        private XElement _device;

        public IBuilderFileRef AddFileRef(string stLanguage, string stNamespace, string stIdentifier, string stFileName)
        {
            var file = new XElement("File", new XAttribute("fileref", stIdentifier ?? ""), new XAttribute("name", stFileName ?? ""));
            if (!string.IsNullOrEmpty(stLanguage))
            {
                file.Add(new XAttribute("lang", stLanguage));
            }
            _files.Add(file);
            return new Node(file);
        }

        public IBuilderValueType CreateValueType(string stType)
        {
            return new Node(new XElement("Default", new XAttribute("type", stType ?? "")));
        }

        public IBuilderStringRef AddStringRef(string stLanguage, string stIdentifier, string stText)
        {
            _strings.Add(new XElement("String", new XAttribute("lang", stLanguage ?? ""), new XAttribute("identifier", stIdentifier ?? ""), stText ?? ""));
            return new Node(new XElement("Name", new XAttribute("name", stIdentifier ?? ""), stText ?? ""));
        }

        public IBuilderStructType AddStructType(string stName)
        {
            var type = new XElement("StructType", new XAttribute("name", stName ?? ""));
            _types.Add(type);
            return new Node(type);
        }

        public IBuilderEnumType AddEnumType(string stName, string stBaseType)
        {
            var type = new XElement("RangeType", new XAttribute("name", stName ?? ""), new XAttribute("basetype", stBaseType ?? ""));
            _types.Add(type);
            return new Node(type);
        }

        public void SetStringsNamespace(string stNamespace)
        {
            _strings.SetAttributeValue("namespace", stNamespace);
        }

        public void SetTypesNamespace(string stNamespace)
        {
            _types.SetAttributeValue("namespace", stNamespace);
        }

        public void SetFilesNamespace(string stNamespace)
        {
            _files.SetAttributeValue("namespace", stNamespace);
        }

        public IBuilderDeviceIdentification CreateDeviceIdentification(int nType, string stId, string stVersion)
        {
            return new Node(new XElement("DeviceIdentification",
                new XElement("Type", nType), new XElement("Id", stId ?? ""), new XElement("Version", stVersion ?? "")));
        }

        public IBuilderDeviceInfo CreateDeviceInfo(IBuilderStringRef name, IBuilderStringRef description, IBuilderStringRef vendor, string stOrderNumber, IBuilderFileRef image, IBuilderFileRef icon, IBuilderStringRef instanceName)
        {
            var info = new XElement("DeviceInfo",
                Copy(name, "Name"), Copy(description, "Description"), Copy(vendor, "Vendor"),
                new XElement("OrderNumber", stOrderNumber ?? ""), Copy(image, "Image"), Copy(icon, "Icon"));
            if (instanceName != null)
            {
                info.AddFirst(Copy(instanceName, "DefaultInstanceName"));
            }
            return new Node(info);
        }

        public IBuilderDevice2 CreateDevice2(bool bHideInCatalogue, IBuilderDeviceIdentification identification, IBuilderDeviceInfo info)
        {
            _device = new XElement("Device", new XAttribute("hideInCatalogue", bHideInCatalogue),
                ((Node)identification).Element, ((Node)info).Element);
            return new Node(_device);
        }

        public void BuildDeviceDescription(Stream stream)
        {
            var doc = new XDocument(new XElement("DeviceDescription", _types, _strings, _files, _device));
            doc.Save(stream);
        }

        private static XElement Copy(object reference, string name)
        {
            if (reference == null)
            {
                return null;
            }
            var element = new XElement(((Node)reference).Element);
            element.Name = name;
            return element;
        }

        /// <summary>One element of the description; each interface adds to its XML element.</summary>
        private sealed class Node : IBuilderStringRef, IBuilderFileRef, IBuilderValueType, IBuilderStructComponent,
            IBuilderStructType, IBuilderEnumType, IBuilderDeviceIdentification, IBuilderDeviceInfo, IBuilderSlotAdapter,
            IBuilderVarAdapter, IBuilderDevice2, IBuilderParameterSection, IBuilderConnector4, IBuilderExtendedDriverInfo3,
            IBuilderParameter
        {
            internal Node(XElement element)
            {
                Element = element;
            }

            internal XElement Element { get; }

            public void SetDefaultValue(string stValue)
            {
                Element.Value = stValue ?? "";
            }

            public void AddElementValue(string stElement, string stValue)
            {
                Element.Add(new XElement("Element", new XAttribute("name", stElement ?? ""), stValue ?? ""));
            }

            public void SetDescription(IBuilderStringRef description)
            {
                Element.Add(Copy(description, "Description"));
            }

            public IBuilderStructComponent AddComponent(string stIdentifier, string stType, IBuilderValueType valueType, IBuilderStringRef visibleName)
            {
                var component = new XElement("Component", new XAttribute("identifier", stIdentifier ?? ""), new XAttribute("type", stType ?? ""),
                    Copy(valueType, "Default"), Copy(visibleName, "VisibleName"));
                Element.Add(component);
                return new Node(component);
            }

            public void AddEnum(string stIdentifier, IBuilderValueType value, IBuilderStringRef visibleName)
            {
                Element.Add(new XElement("Enum", new XAttribute("identifier", stIdentifier ?? ""), Copy(value, "Value"), Copy(visibleName, "VisibleName")));
            }

            public void AddFileRef(string stKey, IBuilderFileRef fileRef)
            {
                Element.Add(new XElement("AdditionalFile", new XAttribute("key", stKey ?? ""), Copy(fileRef, "FileRef")));
            }

            public IBuilderSlotAdapter CreateSlotAdapter(int nCount, bool bAllowEmpty)
            {
                return new Node(new XElement("Slot", new XAttribute("count", nCount), new XAttribute("allowEmpty", bAllowEmpty)));
            }

            public IBuilderVarAdapter CreateVarAdapter()
            {
                return new Node(new XElement("Var"));
            }

            public void SetMax(int nMax) => Element.SetAttributeValue("max", nMax);

            public IBuilderConnector AddConnector(int nModuleType, string stInterface, IBuilderAdapter adapter)
            {
                var connector = new XElement("Connector", new XAttribute("moduleType", nModuleType), new XAttribute("interface", stInterface ?? ""),
                    new XElement("Adapter", adapter == null ? null : ((Node)adapter).Element));
                Element.Add(connector);
                return new Node(connector);
            }

            public IBuilderParameterSection AddParameterSection(IBuilderStringRef name)
            {
                var section = new XElement("ParameterSection", Copy(name, "Name"));
                Element.Add(section);
                return new Node(section);
            }

            public IBuilderParameter AddParameter(int nId, string stType, IBuilderStringRef name, IBuilderValueType valueType)
            {
                var parameter = new XElement("Parameter", new XAttribute("ParameterId", nId), new XAttribute("type", stType ?? ""),
                    new XElement("Attributes"), Copy(name, "Name"), Copy(valueType, "Default"));
                Element.Add(parameter);
                return new Node(parameter);
            }

            public void SetConnectorId(int nId) => Element.SetAttributeValue("connectorId", nId);

            public void SetConnectorRole(ConnectorRole role) => Element.SetAttributeValue("role", role);

            public void SetExplicit(bool bExplicit) => Element.SetAttributeValue("explicit", bExplicit);

            public void SetHostPath(int nHostPath) => Element.SetAttributeValue("hostpath", nHostPath);

            public void SetInterfaceName(IBuilderStringRef name) => Element.Add(Copy(name, "InterfaceName"));

            public IBuilderExtendedDriverInfo SetExtendedDriverInfo(bool bNeedsBusCycle)
            {
                var info = new XElement("DriverInfo", new XAttribute("needsBusCycle", bNeedsBusCycle));
                Element.Add(info);
                return new Node(info);
            }

            public void AddAdditionalInterface(string stInterface) => Element.Add(new XElement("AdditionalInterface", new XAttribute("name", stInterface ?? "")));

            public void AddShowEditor(string stEditor) => Element.Add(new XElement("ShowEditor", stEditor ?? ""));

            public void SetHideInStatusPage(bool bHide) => Element.SetAttributeValue("hideInStatusPage", bHide);

            public IBuilderExtendedDriverInfo3 AddRequiredLib(string stLibName, string stVendor, string stVersion, string stIdentifier, string stPlaceholder)
            {
                Element.Add(new XElement("RequiredLib", new XAttribute("libname", stLibName ?? ""), new XAttribute("vendor", stVendor ?? ""),
                    new XAttribute("version", stVersion ?? ""), new XAttribute("identifier", stIdentifier ?? ""), new XAttribute("placeholderlib", stPlaceholder ?? "")));
                return this;
            }

            public IBuilderExtendedDriverInfo3 AddFBInstance(string stType, string stName)
            {
                Element.Add(new XElement("FBInstance", new XAttribute("basename", stName ?? ""), new XAttribute("fbname", stType ?? "")));
                return this;
            }

            public IBuilderExtendedDriverInfo3 SetInitialize(string stMethod)
            {
                Element.Add(new XElement("Initialize", new XAttribute("methodName", stMethod ?? "")));
                return this;
            }

            public void AddCustomType(string stType) => Element.SetAttributeValue("customType", stType);

            public void SetAttributeChannel(ChannelType channel) => Attributes().SetAttributeValue("channel", channel);

            public void SetAttributeDownload(bool bDownload) => Attributes().SetAttributeValue("download", bDownload);

            public void SetAttributeFunctional(bool bFunctional) => Attributes().SetAttributeValue("functional", bFunctional);

            public void SetAttributeOfflineAccess(AccessRight access) => Attributes().SetAttributeValue("offlineaccess", access);

            public void SetAttributeOnlineAccess(AccessRight access) => Attributes().SetAttributeValue("onlineaccess", access);

            private XElement Attributes() => Element.Element("Attributes");
        }
    }
}
