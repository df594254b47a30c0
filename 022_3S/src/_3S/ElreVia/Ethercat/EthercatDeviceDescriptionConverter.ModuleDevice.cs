/*
 * Turns the EtherCAT device and module entries that the converter has collected from slave XML
 * files into device descriptions written to a stream. GetDeviceDescription picks one collected
 * entry by index and hands it to the slave or module path according to its runtime type.
 * CreateModuleDevice assembles a module description in a fixed order and serializes it only at the
 * end: identification, localized names, one child connector, general parameters, Rx and Tx PDO
 * sections, and a reference to the source XML. CreateNameType supplies German text with an English
 * fallback. CreateInOutputs adds I/O channel parameters while advancing an id counter that the
 * caller owns and passes by ref.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using _3S.ElreVia.DeviceObject;
using Evsatro.CYTATRO;
using _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder;

namespace _3S.ElreVia.Ethercat
{
    public partial class EthercatDeviceDescriptionConverter : IDeviceDescriptionConverter
    {
        /// <summary>
        /// Valid indices for GetDeviceDescription are 0 to this count minus one.
        /// </summary>
        public int DeviceDescriptionCount
        {
            get
            {
                return _devdescbuilders.Count;
            }
        }

        /// <summary>
        /// The description is written into the stream, and the returned string is empty on every
        /// path. An entry that is neither an ETCDevice nor an ETCModule passes the range check but
        /// writes nothing.
        /// </summary>
        public string GetDeviceDescription(int nIndex, Stream stream)
        {
            if (nIndex < 0 || nIndex >= _devdescbuilders.Count)
            {
                throw new ArgumentOutOfRangeException("nIndex", nIndex, "Index out of range");
            }

            if (_devdescbuilders[nIndex] is ETCDevice)
            {
                CreateSlaveDevice(stream, (ETCDevice)_devdescbuilders[nIndex]);
            }

            if (_devdescbuilders[nIndex] is ETCModule)
            {
                CreateModuleDevice(stream, (ETCModule)_devdescbuilders[nIndex]);
            }

            return "";
        }

        /// <summary>
        /// Same as the prefixed overload with an empty prefix, so names are taken unchanged.
        /// </summary>
        private IBuilderStringRef CreateNameType(IBuilder3 builder, string stIdentifier, EtherCATModuleClass.NameType[] names)
        {
            return CreateNameType(builder, stIdentifier, string.Empty, names);
        }

        /// <summary>
        /// Adds a string ref for every name whose LCID is 1033 (English) or 1031 (German), with the
        /// prefix put in front of the text. It returns the German ref if there is one, otherwise
        /// the English one. It returns null when names is null or holds neither LCID. If an LCID
        /// appears twice, the later entry is the one returned. Example: prefix "P: " and names
        /// [{1033, "Drive"}] give an English ref "P: Drive", and that ref is returned.
        /// </summary>
        private IBuilderStringRef CreateNameType(IBuilder3 builder, string stIdentifier, string stPrefix, EtherCATModuleClass.NameType[] names)
        {
            IBuilderStringRef encodedString = null;
            IBuilderStringRef englishString = null;

            if (names != null)
            {
                foreach (var name in names)
                {
                    if (name.LcId == "1033")
                    {
                        englishString = builder.AddStringRef(Evsatro.CYTATRO.ETCConstants.LANG_E, stIdentifier, stPrefix + name.Value);
                    }
                    if (name.LcId == "1031")
                    {
                        encodedString = builder.AddStringRef(Evsatro.CYTATRO.ETCConstants.LANG_DE, stIdentifier, stPrefix + name.Value);
                    }
                }
            }

            // use default language if there is no matching language in the xml
            if (encodedString == null)
            {
                encodedString = englishString;
            }
            return encodedString;
        }

        public void CreateModuleDevice(Stream stream, ETCModule module)
        {
            IBuilder3 builder = CreateBuilder();

            // The namespaces are set first, before any string, type or file ref below is added.
            builder.SetStringsNamespace(PREFIX_LOCAL);
            builder.SetTypesNamespace(PREFIX_LOCAL_TYPES);
            builder.SetFilesNamespace(PREFIX_LOCAL);

            IBuilderDeviceIdentification deviceIdentification = builder.CreateDeviceIdentification(ETCConstants.MODULE_TYPE, module.GetDeviceIdString(), "0");
            IBuilderStringRef deviceName = CreateNameType(builder, "devicename", module.Module.Name);
            IBuilderStringRef instanceName = builder.AddStringRef(ETCConstants.LANG_E, "instancename", module.Module.Type.Value);
            // Each localized module name is prefixed with this text. For a file "C:\x\Foo.xml" the
            // description becomes "Ethercat Module imported from Slave XML: Foo.xml Device: "
            // followed by the name.
            string sDescription = "Ethercat Module imported from Slave XML: ";
            sDescription = sDescription + Path.GetFileName(module.sFileName) + " Device: ";
            IBuilderStringRef deviceDescription = CreateNameType(builder, "typedevicedescription", sDescription, module.Module.Name);
            // Indexes the first vendor name without a check, so the vendor must carry at least one
            // name. The identifier drops spaces and then replaces every other non-alphanumeric
            // character with 'a', so "Acme & Co." becomes "AcmeaCoa". The displayed text keeps the
            // original name.
            string vendorIdentifier = module.Vendor.Name[0].Value.Replace(" ", "");
            vendorIdentifier = Regex.Replace(vendorIdentifier, "[^a-zA-Z0-9]", "a");


            IBuilderStringRef vendorName = builder.AddStringRef(ETCConstants.LANG_E, vendorIdentifier, module.Vendor.Name[0].Value);
            IBuilderDeviceInfo devinfo = builder.CreateDeviceInfo(deviceName, deviceDescription, vendorName,
                                                                  "",
                                                                  null, null,
                                                                  instanceName);

            // bHide is passed straight through as the device's first flag.
            IBuilderDevice2 device = builder.CreateDevice2(module.bHide, deviceIdentification, devinfo);

            IBuilderSlotAdapter adapter = device.CreateSlotAdapter(1, false);
            IBuilderConnector2 connector = null;

            string sInterfaceName = INTERFACE_ETHC;
            int iVendor = 0;
            // The vendor id is parsed as hex into iVendor and then printed as uppercase hex
            // without leading zeros. A vendor id of 0x1A with module class "DRV" gives
            // INTERFACE_ETHC + "_1A_Module_DRV".
            XMLFileHelper.GetHexValue(module.Vendor.Id, out iVendor);
            sInterfaceName = sInterfaceName + "_" + iVendor.ToString("X") + "_Module_" + module.Module.Type.ModuleClass;


            // One child connector with id 1 and host path -1 carries every parameter section that
            // follows.
            connector = (IBuilderConnector2)device.AddConnector(ETCConstants.MODULE_TYPE, sInterfaceName, adapter);
            connector.SetConnectorRole(ConnectorRole.Child);
            connector.SetExplicit(false);
            connector.SetHostPath(-1);
            connector.SetConnectorId(1);
            IBuilderStringRef connectorName = builder.AddStringRef(ETCConstants.LANG_E, "EtherCATModule", "Module");
            connector.SetInterfaceName(connectorName);

            IBuilderValueType valueType;

            IBuilderStringRef sectionParams = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETERSECTION_GENERAL, ETCConstants.ETC_PARAMETERSECTION_GENERAL);
            IBuilderParameterSection parametersection = connector.AddParameterSection(sectionParams);

            IBuilderStringRef stringRef = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_MODULEIDENT, ETCConstants.ETC_NAME_MODULEIDENT);
            valueType = builder.CreateValueType(PREFIX_STD_DWORD);
            // The module ident is passed through ConvertToIEC before it becomes the DWORD default,
            // and it is marked for download.
            valueType.SetDefaultValue(Convert.ToString(ConvertToIEC(module.Module.Type.ModuleIdent)));
            IBuilderParameter parameter = parametersection.AddParameter((int)ETCConstants.ETC_MODULE_MODULEIDENT,
                                                                        PREFIX_STD_DWORD, stringRef, valueType);
            parameter.SetAttributeOfflineAccess(AccessRight.ReadWrite);
            parameter.SetAttributeDownload(true);


            stringRef = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_MODULECLASS, ETCConstants.ETC_NAME_MODULECLASS);
            valueType = builder.CreateValueType(PREFIX_STD_STRING);
            // Single quotes make the class an IEC STRING literal. Unlike the ident, this parameter
            // is not downloaded.
            valueType.SetDefaultValue("'" + module.Module.Type.ModuleClass + "'");
            parameter = parametersection.AddParameter((int)ETCConstants.ETC_MODULE_MODULECLASS,
                                                      PREFIX_STD_STRING, stringRef, valueType);
            parameter.SetAttributeOfflineAccess(AccessRight.ReadWrite);
            parameter.SetAttributeDownload(false);

            // The PDO group parameter is emitted only when the XML marked the group as specified.
            // Without that flag the value would be meaningless.
            if (module.Module.Type.ModulePdoGroupSpecified)
            {
                stringRef = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETER_MODULEPDOGROUP, ETCConstants.ETC_NAME_MODULEPDOGROUP);
                valueType = builder.CreateValueType(PREFIX_STD_DINT);
                valueType.SetDefaultValue(Convert.ToString(module.Module.Type.ModulePdoGroup));
                parameter = parametersection.AddParameter((int)ETCConstants.ETC_MODULE_MODULEPDOGROUP,
                                                          PREFIX_STD_DINT, stringRef, valueType);
                parameter.SetAttributeOfflineAccess(AccessRight.ReadWrite);
                parameter.SetAttributeDownload(true);
            }

            // Runs once, before either FillPdoStructs call below.
            CreatePdoStructs(builder);

            // These are the parameter and group id bases for the Rx section. They are reassigned
            // to the Tx bases further down.
            int iParamId = (int)ETCConstants.ETC_RXPDO_ENTRIES;
            int iGroupId = (int)ETCConstants.ETC_RXPDO_INFOENTRIES;

            IBuilderStringRef sectionstring = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETERSECTION_RX, ETCConstants.ETC_PARAMETERSECTION_RX);
            IBuilderParameterSection section = connector.AddParameterSection(sectionstring);
            stringRef = builder.AddStringRef(ETCConstants.LANG_E, "Parameter_NumberOfRx", "Number of RxPDOs of the Slave");

            valueType = builder.CreateValueType(PREFIX_STD_DWORD);
            // The count default is the number of RxPdo elements, for example "3" for three PDOs.
            // It is "0" when the module has none.
            if (module.Module.RxPdo != null)
            {
                valueType.SetDefaultValue(module.Module.RxPdo.Length.ToString());
            }
            else
            {
                valueType.SetDefaultValue("0");
            }

            IBuilderParameter noparam = section.AddParameter((int)ETCConstants.ETC_NORXPDO, PREFIX_STD_DWORD, stringRef, valueType);
            noparam.SetAttributeDownload(true);
            noparam.SetAttributeFunctional(false);
            noparam.AddCustomType("");
            noparam.SetDescription(stringRef);


            // PDO parameters are generated only when the array exists. The count parameter above
            // is added either way.
            if (module.Module.RxPdo != null)
            {
                FillPdoStructs(builder, connector, section, module.Module.RxPdo, iParamId, iGroupId);
            }

            iParamId = (int)ETCConstants.ETC_TXPDO_ENTRIES;
            iGroupId = (int)ETCConstants.ETC_TXPDO_INFOENTRIES;

            sectionstring = builder.AddStringRef(ETCConstants.LANG_E, ETCConstants.ETC_PARAMETERSECTION_TX, ETCConstants.ETC_PARAMETERSECTION_TX);
            section = connector.AddParameterSection(sectionstring);
            stringRef = builder.AddStringRef(ETCConstants.LANG_E, "Parameter_NumberOfTx", "Number of TxPDOs of the Slave");

            valueType = builder.CreateValueType(PREFIX_STD_DWORD);
            if (module.Module.TxPdo != null)
            {
                valueType.SetDefaultValue(module.Module.TxPdo.Length.ToString());
            }
            else
            {
                valueType.SetDefaultValue("0");
            }

            noparam = section.AddParameter((int)ETCConstants.ETC_NOTXPDO, PREFIX_STD_DWORD, stringRef, valueType);
            noparam.SetAttributeDownload(true);
            noparam.SetAttributeFunctional(false);
            noparam.AddCustomType("");
            noparam.SetDescription(stringRef);

            if (module.Module.TxPdo != null)
            {
                FillPdoStructs(builder, connector, section, module.Module.TxPdo, iParamId, iGroupId);
            }

            // Only the file name is referenced, without its directory, as the common XML file of
            // the device info.
            string xmlFileName = Path.GetFileName(module.sFileName);

            IBuilderFileRef fileXML = builder.AddFileRef(null, "local", "XMLFile", xmlFileName);
            devinfo.AddFileRef(ETCConstants.FILEKEY_COMMON_XML, fileXML);

            // The two editors are requested only when the connector also implements
            // IBuilderConnector4. Other connectors get no such entries.
            if (connector is IBuilderConnector4)
            {
                ((IBuilderConnector4)(connector as IBuilderConnector4)).AddShowEditor("DeviceInformation");
                ((IBuilderConnector4)(connector as IBuilderConnector4)).AddShowEditor("IoMappingEditor");
            }

            // Serialization happens last, so every element added above ends up in the stream.
            builder.BuildDeviceDescription(stream);
        }

        /// <summary>
        /// Adds one connector parameter per channel for each entry of each PDO. Each parameter id
        /// is uiStartAddress + iId + 1, and iId grows by one per parameter, so numbering continues
        /// across calls that share the counter. Example: start 1000 and iId 0 give ids 1001, 1002
        /// and so on, and iId ends at the number of parameters added.
        /// </summary>
        private void CreateInOutputs(IBuilder3 builder, IBuilderConnector2 connector, uint uiStartAddress,
                                     ChannelType channeltype, EtherCATModuleClass.PdoType[] pdos, ref int iId)
        {
            IBuilderValueType valueType;

            int pdoCounter = 0;
            foreach (EtherCATModuleClass.PdoType pdo in pdos)
            {
                pdoCounter++;

                int pdoEntryCounter = 0;
                foreach (EtherCATModuleClass.PdoTypeEntry Entry in pdo.Entry)
                {
                    pdoEntryCounter++;

                    // sDataType is null when the entry declares no data type. The size-based
                    // default further down relies on that.
                    string sDataType = Entry.DataType != null ? Entry.DataType.Value : null; //no datatype specified?

                    string name;
                    // Unnamed entries get "pdoEntry" followed by the 1-based PDO and entry
                    // counters written one after the other, so PDO 2, entry 3 yields "pdoEntry23".
                    if (Entry.Name != null && Entry.Name.Length != 0)
                        name = Entry.Name[0].Value;
                    else
                        name = "pdoEntry" + pdoCounter.ToString() + pdoEntryCounter.ToString();

                    name = BuildIecIdentifier(name);

                    // BitCount is the number of parameters this entry produces. It is 1 unless the
                    // cases below change it.
                    int BitCount = 1;
                    AccessRight accessRight = AccessRight.ReadWrite;

                    if (sDataType != null)
                    {
                        // Only variables of type BIT can be expanded to multiple parameters
                        if (sDataType == "BIT")
                        {
                            // A typed BIT entry is split into BitLen single-bit parameters, so
                            // BitLen 4 gives four. Entries of any other declared type stay at one
                            // parameter.
                            BitCount = Entry.BitLen;
                        }
                    }
                    else
                    {
                        // Untyped entries get no offline or online access.
                        accessRight = AccessRight.None;
                        // No DataType Specified --> use default
                        BitCount = Entry.BitLen;
                        // A length of 8, 16 or 32 maps to USINT, INT or DWORD, and the division
                        // leaves BitCount at 1. Any other length becomes that many BIT parameters:
                        // 5 gives five, and 0 gives none.
                        switch (BitCount)
                        {
                            case 8:
                                sDataType = "USINT";
                                BitCount = BitCount / 8;
                                break;
                            case 16:
                                sDataType = "INT";
                                BitCount = BitCount / 16;
                                break;
                            case 32:
                                sDataType = "DWORD";
                                BitCount = BitCount / 32;
                                break;
                            default:
                                sDataType = "BIT"; //if gap is no multiple of 8, we default to single bits
                                break;
                        }
                    }

                    // Every iteration of this loop uses the same identifier and localized text, so
                    // the bits of one entry differ only in their id.
                    for (int i = 0; i < BitCount; i++)
                    {
                        string typeName;

                        // The name is created again each iteration. "---" is used when the entry
                        // has no English or German name.
                        IBuilderStringRef variablename = CreateNameType(builder, name, Entry.Name);
                        if (variablename == null)
                        {
                            variablename = builder.AddStringRef(ETCConstants.LANG_E, name, "---");
                        }

                        // The type name that CreateInOutType returns through typeName becomes the
                        // parameter's type.
                        valueType = InOutType.CreateInOutType(sDataType, builder, out typeName);
                        valueType.SetDefaultValue("0");

                        // For example, uiStartAddress 1000 and iId 5 give parameter id 1006, after
                        // which iId becomes 6.
                        IBuilderParameter parameter = connector.AddParameter((int)uiStartAddress + iId + 1,
                                                                             typeName,
                                                                             variablename,
                                                                             valueType);
                        parameter.SetAttributeOfflineAccess(accessRight);
                        parameter.SetAttributeOnlineAccess(accessRight);
                        parameter.SetAttributeDownload(true);
                        // The caller decides whether these parameters are inputs or outputs.
                        parameter.SetAttributeChannel(channeltype);
                        parameter.SetDescription(variablename);
                        iId = iId + 1;

                    }
                }
            }
        }
    }
}
