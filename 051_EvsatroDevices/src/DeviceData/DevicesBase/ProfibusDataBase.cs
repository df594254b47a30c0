/*
 * Keeps device data for Profibus slaves and modules in step with the project and with installed
 * device descriptions. The object-added and object-removed handlers add or restore an entry in the
 * owning Configuration and remove it again. Masters only get an offset set and no entry. On paste
 * or redo, a slave's connectors also get new ids above the largest id among its siblings. When a
 * slave description is installed, its GSD text is read with the static regexes, and the
 * neighbouring device.xml is rewritten as text: the stationStatus value gains bits, and a
 * userPrmData element, component and struct type are spliced in. Instance members turn the
 * diagnostic address and size into a global variable declaration and run checks before
 * compilation.
 */
#define CODE_ANALYSIS

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using IDeviceRepository = _3S.ElreVia.DeviceObject.IDeviceRepository;
    using _3S.ElreVia.VarDeclObject;
    using CodeObject;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.Verification;
    using Evsatro.Resources;
    using Evsatro.Utilities;

    /// <summary>
    /// Serializable base for Profibus device data. From creates the instances, and the static
    /// handlers act on the Configuration that belongs to the affected project object.
    /// </summary>
    [Serializable]
    public abstract class ProfibusDataBase : DeviceDataBase, IProfibusDevice, IVerifiableOnCompilation
    {
        /// <summary>
        /// Extended UsrPrmData element
        /// </summary>
        private const string ExtUserPrmDataConst = "<Element name=\"userPrmData\">" +
                                              "<Element name=\"userParameter\">[0,0,0]</Element>" +
                                              "</Element>";

        /// <summary>
        /// New component for Slave prm data struct type
        /// </summary>
        private const string NewComponentInTSlavePrmDataStructType =
            "<Component identifier=\"userPrmData\" type=\"local:TUsrPrmData_3_0\">" +
            "<Default />" +
            "<VisibleName name=\"local:TSlavePrmData.userPrmData\">userPrmData</VisibleName>" +
            "</Component>";

        /// <summary>
        /// New user parameter struct
        /// </summary>
        private const string NewUserParameterStructType =
                "<StructType name=\"TUsrPrmData_3_0\">" +
                    "<Component identifier=\"userParameter\" type=\"std:ARRAY[0..2] OF BYTE\">" +
                        "<Default />" +
                        "<VisibleName name=\"local:TUsrPrmData.userParameter\">userParameter</VisibleName>" +
                    "</Component>" +
                "</StructType>";

        /// <summary>
        /// element name for user parameter
        /// </summary>
        private const string ElementNameUserParamData = "<Element name=\"userPrmData\">";

        /// <summary>
        /// Regex matcher for revision id string
        /// </summary>
        private static readonly Regex RevisionId = new Regex(
            "[^_]Revision\\s*=\\s*\"(?<Value>.*?)\"",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for hardware release id string.
        /// </summary>
        private static readonly Regex HardwareReleaseId = new Regex(
            "Hardware_Release\\s*=\\s*\"(?<Value>.*?)\"",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for software release id string.
        /// </summary>
        private static readonly Regex SoftwareReleaseId = new Regex(
            "Software_Release\\s*=\\s*\"(?<Value>.*?)\"",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for sync mode id string.
        /// </summary>
        private static readonly Regex SyncModeId = new Regex(
            "Sync_Mode_supp\\s*=\\s*(?<Value>[0-1]*)",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for freeze mode id string.
        /// </summary>
        private static readonly Regex FreezeModeId = new Regex(
            "Freeze_Mode_supp\\s*=\\s*(?<Value>[0-1]*)",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for max user prm data len id string.
        /// </summary>
        private static readonly Regex MaxUserPrmDataLenId = new Regex(
            "Max_User_Prm_Data_Len\\s*=\\s*(?<Value>[0-9]*)",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for parameter id string.
        /// </summary>
        private static readonly Regex ParameterId = new Regex(
            "\\<Parameter\\s*ParameterId=\"327680\"\\s*type=\"local:TSlavePrmData\"\\>\\s*(?<Value>.*?)\\s*\\</Parameter\\>",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for station status element id string.
        /// </summary>
        private static readonly Regex StationStatusElementId = new Regex(
            "\\<Element\\s*name=\"stationStatus\"\\>\\s*(?<Value>[0-9]*?)\\s*\\</Element\\>",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for DPV1 Support id string.
        /// </summary>
        private static readonly Regex DPV1Support = new Regex(
            "DPV1_Slave\\s*=\\s*(?<Value>[0-1]*)",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for user Prm Data group elements id string.
        /// </summary>
        private static readonly Regex UserPrmDataGroupElementsId = new Regex(
            "\\<Parameter\\s*ParameterId=\"327680\"\\s*type=\"local:TSlavePrmData\"\\>\\s*(?<Value>.*?)\\s*\\</Default\\>",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for slave Prm Data struct type id string.
        /// </summary>
        private static readonly Regex SlavePrmDataStructTypeId = new Regex(
            "\\<StructType name=\"TSlavePrmData\">\\s*(?<Value>.*?)\\s*</StructType>",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Regex matcher for type group id string.
        /// </summary>
        private static readonly Regex TypeGrouId = new Regex(
            "\\<Types namespace=\"local\">\\s*(?<Value>.*?)\\s*</Types>",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Start address of the diagnostic area. DiagInfoAddress exposes it for XML serialization,
        /// while DiagInfo is marked XmlIgnore and is rebuilt from this value.
        /// </summary>
        private int _diagInfo;

        /// <summary>
        /// Set from ProfibusHelper on each read of DiagInfoSize, just before its value is returned.
        /// </summary>
        private int? _diagInfoSize;

        /// <summary>
        /// Creates data with no unique id or Configuration of its own; the base constructor
        /// supplies the defaults.
        /// </summary>
        protected ProfibusDataBase()
            : base()
        {
        }

        /// <summary>
        /// Binds the data to a project object's guid and to the Configuration that holds it. From
        /// takes this path with the device's ObjectGuid.
        /// </summary>
        protected ProfibusDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets the slave parameter data
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        public static Dictionary<string, string[]> SlavePrmData
        {
            // Rebuilt on every read by walking the primary project: each device of category 32,
            // each of its sub-objects, and each connector of those sub-objects.
            get
            {
                var prmData = new Dictionary<string, string[]>();
                foreach (var master in CoDeSysDeviceHelper.GetDevicesByCategory(AP.Deps.Engine.Projects.PrimaryProject.Handle, 32))
                {
                    foreach (var guid in master.MetaObject.SubObjectGuids)
                    {
                        // Sub-objects for which GetDevice returns null are skipped.
                        var device = CoDeSysDeviceHelper.GetDevice(master.MetaObject.ProjectHandle, guid);
                        if (device != null)
                        {
                            foreach (IConnector connector in device.Connectors)
                            {
                                var param = ParameterHelper.GetConnectorParameter(327680L, connector);
                                // A connector contributes only if its parameter 327680 has a
                                // userPrmData element with children. The userParameter child is
                                // then read without a further check.
                                if (param != null && param.HasSubElements && param.SubElements["userPrmData"] != null && param.SubElements["userPrmData"].HasSubElements)
                                {
                                    // The value has the form "[a,b,c]". The brackets are trimmed
                                    // and the rest is split on commas, so "[0,0,0]" becomes
                                    // {"0","0","0"}. Entries are not trimmed, so "[1, 2]" gives
                                    // "1" and " 2". Keys are device names, and Dictionary.Add
                                    // throws ArgumentException if a name comes up again, for
                                    // example from a second matching connector of the same device.
                                    prmData.Add(
                                        device.MetaObject.Name,
                                        param.SubElements["userPrmData"].SubElements["userParameter"].Value.Trim(new char[] { '[', ']' }).Split(new char[] { ',' }));
                                }
                            }
                        }
                    }
                }

                // Empty when no device of category 32 has sub-objects with user parameters.
                return prmData;
            }
        }

        /// <summary>
        /// Plain stored start address. The DiagInfo setter writes here, so both views always share
        /// one start.
        /// </summary>
        public int DiagInfoAddress
        {
            get
            {
                return this._diagInfo;
            }

            set
            {
                this._diagInfo = value;
            }
        }

        /// <summary>
        /// Derived property: the range is built from DiagInfoAddress and the current DiagInfoSize.
        /// </summary>
        [XmlIgnore]
        public override Evsatro.Utilities.IecVar.IecVariableRange DiagInfo
        {
            get
            {
                // The size is recomputed from the device object on every call, so the range
                // follows changes to the device without a stored length.
                return DeviceHelper.MakeDiagAddress(this.DiagInfoAddress, this.DiagInfoSize);
            }

            set
            {
                // Only the start address is kept. The length of the range passed in is dropped,
                // and later reads use DiagInfoSize instead.
                this.DiagInfoAddress = value.Start.Address;
            }
        }

        /// <summary>
        /// Read-only, and computed on every access rather than stored.
        /// </summary>
        public override int DiagInfoSize
        {
            get
            {
                // Asks ProfibusHelper for the size each time, so successive reads can differ if
                // the device object changes.
                this._diagInfoSize = ProfibusHelper.GetInternalDiagnosticsSize(this.DeviceObject);
                return this._diagInfoSize.Value;
            }
        }

        public static void InitProfibusHooks()
        {
            // Attaches only the removal handler; OnObjectAdded and DescriptionInstalled are not
            // subscribed here. Each call adds one more subscription, so calling this twice makes
            // the removal handler run twice per removed object.
            AP.Deps.ObjectMgr.ObjectRemoved += ObjectMgr_ObjectRemoved;
        }

        /// <summary>
        /// Verify if tag is exist in GSD file.
        /// </summary>
        /// <param name="gsdFileContent">gsd file content.</param>
        /// <param name="tag">Tag.</param>
        /// <returns>Returns true if the tag occurs without a preceding comment mark.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        public static bool VerifyTagExistInGSD(string gsdFileContent, string tag)
        {
            // Only the one character right before a hit is checked. In "; Tag" the tag follows a
            // space and therefore counts.
            if (gsdFileContent.Contains(tag))
            {
                var index = gsdFileContent.IndexOf(tag);
                // An index of 0 means the tag opens the content and has no preceding character.
                // Example with tag "Tag": in ";Tag x Tag" the first hit follows ';', so the search
                // repeats on " x Tag", finds a hit after a space and returns true. In ";Tag" the
                // remainder is empty and the result is false.
                return index <= 0 || !gsdFileContent.Substring(index - 1, 1).Equals(";") || ProfibusDataBase.VerifyTagExistInGSD(gsdFileContent.Substring(index + tag.Length), tag);
            }

            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IDeviceObject type is correct here")]
        public static DeviceDataBase From(IDeviceObject device, Configuration config)
        {
            // Always builds a Modules.Profibus.ProfibusData keyed by the device's ObjectGuid,
            // whatever the device's kind. The Configuration is passed in, not looked up.
            return new Modules.Profibus.ProfibusData(device.MetaObject.ObjectGuid, config);
        }

        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Event handler is visible in order to control execution order")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This rule does not apply here.")]
        public static void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            // The added object is fetched by the project handle and guid carried in the event
            // args.
            var addedObject = AP.Deps.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
            var device = addedObject.Object as IDeviceObject;
            // Objects that are not devices, and devices without categories, end the handler here.
            var categories = device == null ? null : device.DeviceInfo.Categories;
            if (categories == null)
            {
                return;
            }

            // Safe modules are accepted even when their categories are not Profibus ones.
            if (!ProfibusHelper.IsProfibus(categories) && !ProfibusHelper.IsProfibusSafeModule(device))
            {
                return;
            }

            if (ProfibusHelper.IsProfibusMaster(device.DeviceInfo.Categories))
            {
                // Masters get an offset and no Configuration entry. The removal handler also
                // ignores masters, so no entry is ever left behind for them.
                ProfibusHelper.SetProfibusOffset(device);
                return;
            }

            // The Configuration is looked up by the added object's own guid; the removal handler
            // uses the parent guid. A null result skips creating data and the DPV1 check, but not
            // the slave-id step further down.
            var config = DeviceDataBase.GetConfiguration(addedObject.ProjectHandle, addedObject.ObjectGuid);

            /* create a new device if isn't restored. */
            if (config != null && !config.RestoreDevice(config.GetDevice(addedObject.ObjectGuid, false)))
            {
                // Reached when RestoreDevice returns false for the stored entry, which GetDevice
                // is asked for with false. A new entry is created, linked to the parent object,
                // added, and the configuration is saved.
                var data = From(device, config);
                data.ParentUniqueId = addedObject.ParentObjectGuid;
                config.AddDevice(data);
                config.SaveToStream(null);

                // Descriptions are looked for under the local path of the first repository source,
                // in a folder named after the numeric device type, laid out as
                // <type>\<id>\<version>.
                Uri uri = new Uri(_3S.ElreVia.Core.Components.ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>().Sources[0].LocationUrl);
                StringBuilder sb = new StringBuilder(uri.LocalPath + @"\" + device.DeviceIdentification.Type.ToString(CultureInfo.InvariantCulture));
                DirectoryInfo dir = new DirectoryInfo(sb.ToString());

                // The GSD is inspected only when cluster redundancy is enabled for the object and
                // the device itself does not report DPV1 redundancy support.
                if (Configurations.Helpers.RedundancyHelper.IsClusterRedundantEnabledFrom(Stubber.ToStub(addedObject)) && !ProfibusHelper.IsDpv1RedundancySupportedFromDevice(device))
                {
                    bool isSupportTagVisibe = false;
                    foreach (DirectoryInfo subDir in dir.GetDirectories())
                    {
                        // Folder names are URL-unescaped before an ordinal, case-sensitive
                        // comparison, so a folder "A%20B" matches id "A B".
                        if (Uri.UnescapeDataString(subDir.Name).Equals(device.DeviceIdentification.Id))
                        {
                            foreach (DirectoryInfo version in subDir.GetDirectories())
                            {
                                if (Uri.UnescapeDataString(version.Name).Equals(device.DeviceIdentification.Version))
                                {
                                    foreach (FileInfo file in version.GetFiles())
                                    {
                                        // Picks the first file whose extension is three letters
                                        // starting with GS, in any case. ".gsd" becomes ".GSD",
                                        // contains ".GS" and trims to "gsd" of length 3, so it
                                        // matches; ".gs" and ".gsdx" are rejected.
                                        if (file.Extension.ToUpperInvariant().Contains(".GS") && (file.Extension.Trim(new char[] { '.' })).ToCharArray().Length is 3)
                                        {
                                            var fileContent = new StreamReader(file.FullName).ReadToEnd();
                                            // A missing DPV1_Slave key gives an empty group value
                                            // and therefore false; only the value 1 sets the flag.
                                            // The loops stop after the first matching id folder,
                                            // version folder and file.
                                            isSupportTagVisibe = DPV1Support.Match(fileContent).Groups["Value"].Value == "1" ? true : false;
                                            break;
                                        }
                                    }

                                    break;
                                }
                            }

                            break;
                        }
                    }

                    // When the description declares DPV1 support, the user is asked whether to
                    // change the stored user parameters, with Yes as the default answer.
                    if (isSupportTagVisibe)
                    {
                        /* Update userPrmData parameter string to optimize performance */
                        var conn = ParameterHelper.GetConnector(device, 33);
                        if (conn != null)
                        {
                            var parameter = ParameterHelper.GetConnectorParameter(327680L, conn);
                            // Both userPrmData and its userParameter child must exist; otherwise
                            // nothing changes and no prompt appears.
                            if (parameter != null && parameter.HasSubElements && parameter.SubElements.Contains("userPrmData"))
                            {
                                var dataElement = parameter.SubElements["userPrmData"];
                                if (dataElement != null && dataElement.HasSubElements && dataElement.SubElements.Contains("userParameter"))
                                {
                                    var result = AP.Deps.Engine.MessageService.Prompt(Strings.DPV1SupportParameter_Disabled, PromptChoice.YesNo, PromptResult.Yes);
                                    if (result == PromptResult.Yes)
                                    {
                                        var userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(dataElement.SubElements["userParameter"].Value);
                                        // ANDing with 0x3B keeps bits 0, 1, 3, 4 and 5 of the
                                        // first byte and clears bits 2, 6 and 7, so 0xFF becomes
                                        // 0x3B and 0xC4 becomes 0x00. The other bytes keep their
                                        // values.
                                        userParameterBytes[0] &= 0x3B;

                                        // The bytes go back into the bracketed string form and are
                                        // written through an Editor on the device's meta object.
                                        // Save then commits the edit.
                                        var value = ParameterHelper.ConvertByteArrayToStringParam(userParameterBytes);
                                        Editor editor = new Editor(device.MetaObject);
                                        ParameterHelper.SetParameter(value, editor, parameter, "userPrmData", "userParameter");
                                        editor.Save(true);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /* discard duplicate parameters of slave connector (#0107394) */
            if (ProfibusHelper.IsProfibusSlave(device.DeviceInfo.Categories))
            {
                // Runs for slaves whether or not a Configuration was found above. It applies only
                // while pasting a copy or during redo, so a cut followed by a paste is not
                // renumbered.
                if ((CoDeSysDeviceHelper.IsPasting && !CoDeSysDeviceHelper.IsCutting) || CoDeSysDeviceHelper.IsRedo)
                {
                    if (device != null && device != null && AP.Deps.ObjectMgr.ExistsObject(device.MetaObject.ProjectHandle, device.MetaObject.ParentObjectGuid))
                    {
                        /* lookup max value of slave id */
                        int slaveId = 0;
                        // The starting point is the largest value of host parameter 327681 across
                        // every connector of every device under the same parent. Empty values
                        // count as 0, and values that are not numbers make Convert.ToInt32 throw
                        // FormatException.
                        var profibusMaster = AP.Deps.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, device.MetaObject.ParentObjectGuid);
                        if (profibusMaster != null)
                        {
                            foreach (var guid in profibusMaster.SubObjectGuids)
                            {
                                var metaObject = AP.Deps.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, guid);
                                if (metaObject.Object != null && metaObject.Object is IDeviceObject)
                                {
                                    foreach (IConnector connector in (metaObject.Object as IDeviceObject).Connectors)
                                    {
                                        if (connector.HostParameterSet.Contains(327681L))
                                        {
                                            var str = ((IDataElement)connector.HostParameterSet.GetParameter(327681L)).Value;
                                            int value = !string.IsNullOrEmpty(str) ? Convert.ToInt32(str, CultureInfo.InvariantCulture) : 0;
                                            slaveId = value > slaveId ? value : slaveId;
                                        }
                                    }
                                }
                            }
                        }

                        /* increase and update slave id */
                        foreach (IConnector connector in device.Connectors)
                        {
                            if (connector.HostParameterSet.Contains(327681L))
                            {
                                // Each connector of this device that has the parameter gets the
                                // next number. With siblings holding 3 and 5 and two such
                                // connectors here, they receive 6 and 7.
                                ++slaveId;

                                ((IDataElement)connector.HostParameterSet.GetParameter(327681L)).Value = slaveId.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This rule does not apply here.")]
        [SuppressMessage("Microsoft.Security", "CA3075:InsecureDTDProcessing", Justification = "TODO: Fix and remove this when possible.")]
        public static void DescriptionInstalled(object sender, DeviceRepositoryEventArgs e)
        {
            // Only descriptions whose device type counts as a Profibus slave are processed. The
            // type is wrapped in an array because the helper takes a list of categories.
            if (ProfibusHelper.IsProfibusSlave(new int[] { e.DeviceIdentification.Type }))
            {
                Uri uri = new Uri(e.RepositorySource.LocationUrl);
                StringBuilder sb = new StringBuilder(uri.LocalPath);
                sb.Append(@"\" + e.DeviceIdentification.Type.ToString());
                foreach (string subDir in Directory.GetDirectories(sb.ToString()))
                {
                    // Id folders are matched by substring on the first space-separated token of
                    // the id. For id "0BB0 5065", every subfolder path containing "0BB0" is taken,
                    // and these paths are not unescaped.
                    if (subDir.Contains(e.DeviceIdentification.Id.Split(' ')[0]))
                    {
                        foreach (string versionDir in Directory.GetDirectories(subDir))
                        {
                            // Each version folder is handled on its own, with fresh file names and
                            // a fresh status value.
                            var revisionId = 0;
                            var fileContentName = string.Empty;
                            var xmlFileName = string.Empty;

                            /* get names of files. */
                            DirectoryInfo dir = new DirectoryInfo(versionDir);
                            foreach (FileInfo file in dir.EnumerateFiles())
                            {
                                // Unlike the search in OnObjectAdded, this loop does not stop, so
                                // if several files qualify the last one enumerated is used.
                                // device.xml is matched by its exact, case-sensitive name.
                                if (file.Extension.ToUpperInvariant().Contains(".GS") && (file.Extension.Trim(new char[] { '.' })).ToCharArray().Length is 3)
                                {
                                    fileContentName = file.FullName;
                                }

                                if (file.Name.Equals("device.xml"))
                                {
                                    xmlFileName = file.FullName;
                                }
                            }

                            /* get file ids */
                            if (!string.IsNullOrWhiteSpace(fileContentName))
                            {
                                var fileContent = new StreamReader(fileContentName).ReadToEnd();
                                // RevisionId needs a character other than '_' before Revision, so
                                // a key such as Foo_Revision is not taken for Revision. For every
                                // key the first match in the file wins, and a missing key leaves
                                // an empty value.
                                var matcher = RevisionId.Match(fileContent);
                                string newRevision = matcher.Groups["Value"].Value;
                                matcher = HardwareReleaseId.Match(fileContent);
                                string oldHardwareRelease = matcher.Groups["Value"].Value;
                                matcher = SoftwareReleaseId.Match(fileContent);
                                // All three values must be non-blank, and each must appear as a
                                // substring of the installed version string, before this folder's
                                // device.xml is touched.
                                string oldSoftwareRelease = matcher.Groups["Value"].Value;

                                /* duplicated device? */
                                if (!string.IsNullOrWhiteSpace(newRevision) && !string.IsNullOrWhiteSpace(oldHardwareRelease)
                                    && !string.IsNullOrWhiteSpace(oldSoftwareRelease)
                                    && e.DeviceIdentification.Version.Contains(newRevision)
                                    && e.DeviceIdentification.Version.Contains(oldHardwareRelease)
                                    && e.DeviceIdentification.Version.Contains(oldSoftwareRelease))
                                {
                                    /* checks for redundancy support */
                                    matcher = SyncModeId.Match(fileContent);
                                    // Only a value of exactly 1 enables a mode; a missing key
                                    // yields an empty group and false.
                                    bool DpV1SyncMode = matcher.Groups["Value"].Value == "1" ? true : false;
                                    matcher = FreezeModeId.Match(fileContent);
                                    bool DpV1FreezeMode = matcher.Groups["Value"].Value == "1" ? true : false;

                                    if (!string.IsNullOrWhiteSpace(xmlFileName))
                                    {
                                        XmlDocument doc = new XmlDocument();
                                        // A null XmlResolver stops Load from fetching external
                                        // DTDs or entities.
                                        doc.XmlResolver = null;
                                        doc.Load(xmlFileName);

                                        /* get lot of file elements */
                                        matcher = ParameterId.Match(doc.InnerXml);
                                        // The parameter block and stationStatus are found with
                                        // regexes on the serialized XML rather than through the
                                        // DOM. Element names, attribute order and quoting must
                                        // therefore match the patterns exactly, and '.' in them
                                        // does not cross line breaks.
                                        string parameterValue = matcher.Groups["Value"].Value;
                                        matcher = StationStatusElementId.Match(parameterValue);
                                        string statusValue = matcher.Groups["Value"].Value;
                                        // A missing or non-numeric stationStatus gives 0.
                                        revisionId = int.TryParse(statusValue, out revisionId) ? revisionId : 0;
                                        var maxLenMatcher = MaxUserPrmDataLenId.Match(fileContent);
                                        // A Max_User_Prm_Data_Len of 0, or no such key, skips the
                                        // user parameter work: no status bits are set, and no
                                        // userPrmData element, component or type is added.
                                        bool skipUserPrmData = maxLenMatcher.Groups["Value"].Value == "0" || string.IsNullOrEmpty(maxLenMatcher.Groups["Value"].Value);

                                        /* update file value */
                                        if (DpV1SyncMode && !skipUserPrmData)
                                        {
                                            // Example: stationStatus 136 with both modes supported
                                            // becomes 136 | 0x20 | 0x10 = 184; with only freeze
                                            // support it becomes 152.
                                            revisionId |= 0x20;
                                        }

                                        if (DpV1FreezeMode && !skipUserPrmData)
                                        {
                                            revisionId |= 0x10;
                                        }

                                        if (!string.IsNullOrEmpty(statusValue))
                                        {
                                            // matcher still holds the stationStatus match here.
                                            // The new number replaces the old text inside that
                                            // element, and string.Replace then swaps the element
                                            // text throughout the document, so every identical
                                            // stationStatus element changes.
                                            var updatedValue = matcher.ToString().Replace(statusValue, revisionId.ToString(CultureInfo.InvariantCulture));
                                            doc.InnerXml = doc.InnerXml.Replace(matcher.ToString(), updatedValue);
                                        }

                                        // Captures from the opening tag of the 327680 parameter up
                                        // to its first </Default>, which is the default element
                                        // list that userPrmData is appended to.
                                        matcher = UserPrmDataGroupElementsId.Match(doc.InnerXml);
                                        string userPrmDataGroupElements = matcher.Groups["Value"].Value;

                                        // The presence check stops the edits from being applied
                                        // twice when the same description is installed again. With
                                        // skipUserPrmData an empty string is appended, so the
                                        // document stays as it was.
                                        if (!userPrmDataGroupElements.Contains(ElementNameUserParamData))
                                        {
                                            var newValue = matcher.ToString().Replace(userPrmDataGroupElements, userPrmDataGroupElements + (skipUserPrmData ? string.Empty : ExtUserPrmDataConst.ToString(CultureInfo.InvariantCulture)));
                                            doc.InnerXml = doc.InnerXml.Replace(matcher.ToString(), newValue);
                                            matcher = SlavePrmDataStructTypeId.Match(doc.InnerXml);
                                            string slavePrmDataStructType = matcher.Groups["Value"].Value;

                                            /* add the userPrmData new component to the struct TSlavePrmData */
                                            if (!skipUserPrmData)
                                            {
                                                // The new component is appended after the existing
                                                // components of TSlavePrmData and refers to
                                                // local:TUsrPrmData_3_0.
                                                var componentInSlavePrmDataStructValue = matcher.ToString().Replace(slavePrmDataStructType, slavePrmDataStructType + NewComponentInTSlavePrmDataStructType.ToString(CultureInfo.InvariantCulture));
                                                doc.InnerXml = doc.InnerXml.Replace(matcher.ToString(), componentInSlavePrmDataStructValue);
                                            }

                                            /* add new user parameter struct */
                                            matcher = TypeGrouId.Match(doc.InnerXml);
                                            string typeGroupValue = matcher.Groups["Value"].Value;
                                            if (!skipUserPrmData)
                                            {
                                                // The new struct type is placed before the existing
                                                // content of the local Types group, defining the
                                                // type that the added component refers to.
                                                // device.xml is saved afterwards for every matching
                                                // folder, even if nothing changed.
                                                var typesGroup = matcher.ToString().Replace(typeGroupValue, NewUserParameterStructType.ToString(CultureInfo.InvariantCulture) + typeGroupValue);
                                                doc.InnerXml = doc.InnerXml.Replace(matcher.ToString(), typesGroup);
                                            }
                                        }

                                        /* save changes in device.xml file */
                                        doc.Save(xmlFileName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public override IVarDeclaration GetVarDeclaration()
        {
            // A global variable is declared only when the diagnostic size is above 0. Its name
            // comes from the object name, its address is the DiagInfo start, and its type comes
            // from ProfibusHelper, falling back to BYTE when that is empty. Otherwise null is
            // returned.
            if (this.DiagInfoSize > 0)
            {
                return new GvlVarDeclaration(GvlVarDeclaration.GetVarName(this.MetaObject.Name))
                {
                    Address = this.DiagInfo.Start.ToString(),
                    Type = string.IsNullOrEmpty(ProfibusHelper.GetDiagnosticsVarType(DeviceObject)) ? "BYTE" : ProfibusHelper.GetDiagnosticsVarType(DeviceObject),
                };
            }

            return null;
        }

        public virtual void Verify(DiagramEditor.Verifications.IVerifier verifier, bool afterCompile)
        {
            // Checks run only before compilation; after compile the method returns at once.
            if (afterCompile)
            {
                return;
            }

            // Profibus modules get their IO descriptions checked. Every device then goes through
            // the virtual-module check, which returns early unless the device matches one of two
            // identifications.
            if (ProfibusHelper.IsProfibusModule(this.DeviceObject.DeviceInfo.Categories))
            {
                DeviceHelper.VerifyIODescriptionsOfDevices(this, verifier);
            }

            this.VerifyVirtualModules(verifier);
        }

        private void VerifyVirtualModules(DiagramEditor.Verifications.IVerifier verifier)
        {
            // isNx5210 is true for device type 33 with either listed id, not only the NX5210 one.
            var isNx5210 = Devicer.IsDevice(
                this.DeviceObject.DeviceIdentification,
                33,
                new string[] { ProfibusHelper.NX5210DeviceId, "0BB0 5065" });

            if (this.DeviceObject == null || !isNx5210)
            {
                return;
            }

            // The child with the highest Index is taken as the last module. Its identification is
            // passed with the slave's to RedundantProfibusSlave, which decides whether a virtual
            // module is present.
            var lastChild = Stubber.ToStub(this.DeviceObject).GetChildren<IDeviceObject>()
                .OrderBy(stub => stub.Index)
                .LastOrDefault();

            var lastModule = Devicer.GetDeviceIdentification(lastChild) as IModuleIdentification;
            RedundantProfibusSlave slave = new RedundantProfibusSlave(this.DeviceObject.DeviceIdentification, lastModule);
            bool existsVirtualModule = slave.HasVirtualModule();
            if (existsVirtualModule == false)
            {
                // The error names the expected virtual module and this device, and is reported
                // against this object's guid.
                var message = string.Format(
                    CultureInfo.InvariantCulture,
                    Strings.ProfibusDataBase_VirtualModuleError,
                    slave.VirtualModuleName,
                    this.DeviceName);

                verifier.NotifyError(this.MetaObject.ObjectGuid, message);
            }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        private static void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            // Called for every removed object. Objects that are not devices, and devices that are
            // neither Profibus nor safe modules, are ignored.
            var device = e.MetaObject.Object as IDeviceObject;

            if (device == null || (!ProfibusHelper.IsProfibus(device.DeviceInfo.Categories) && !ProfibusHelper.IsProfibusSafeModule(device)))
            {
                return;
            }

            /* remove from config */
            if (ProfibusHelper.IsProfibusMaster(device.DeviceInfo.Categories))
            {
                // Masters never get a Configuration entry in OnObjectAdded, so there is nothing to
                // remove.
                return;
            }

            // The Configuration is resolved from the removed object's parent guid. The entry is
            // found by the object's own guid, removed, and the configuration is saved.
            Configuration config = DeviceDataBase.GetConfiguration(e.MetaObject.ProjectHandle, e.MetaObject.ParentObjectGuid);
            if (config != null)
            {
                DeviceDataBase data = config.GetDevice(e.MetaObject.ObjectGuid);
                config.RemoveDevice(data);
                config.SaveToStream(null);
            }
        }
    }
}
