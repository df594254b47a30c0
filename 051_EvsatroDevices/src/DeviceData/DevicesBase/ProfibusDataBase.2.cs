/*
 * Keeps the configuration's Profibus device records in step with the project tree and patches
 * installed Profibus slave descriptions so they carry user parameter data. When a device is added,
 * OnObjectAdded creates and saves its record, can move its IO channels to new addresses, can clear
 * bits in its user parameter bytes after asking the user, and renumbers station addresses for
 * pasted or redone slaves. ObjectMgr_ObjectRemoved, subscribed by InitProfibusHooks, drops the
 * record again. DescriptionInstalled reads a slave's GSD file and rewrites its device.xml.
 * SlavePrmData later reads back the userPrmData.userParameter element that this rewrite adds.
 */
namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Xml;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.SystemInstances;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.VarDeclObject;
    using Evsatro.Devices.Configurations.Base;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.Modules.Profibus;
    using Evsatro.Devices.Verification;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;
    using Evsatro.Utilities.Verification;

    /// <summary>
    /// Class representation for profibus data base
    /// </summary>
    [Serializable]
    public abstract class ProfibusDataBase : DeviceDataBase, IProfibusDevice, IVerifiableOnCompilation
    {
        private const long TempParamId = 99999999;
        /// <summary>
        /// The [^_] needs one character before "Revision" that is not an underscore, so keys such
        /// as "X_Revision" are skipped. A "Revision" at the very start of the content cannot match
        /// either.
        /// </summary>
        private static readonly Regex RevisionId = new Regex(@"[^_]Revision\s*=\s*""(?<Value>.*?)""", RegexOptions.IgnoreCase);
        private static readonly Regex HardwareReleaseId = new Regex(@"Hardware_Release\s*=\s*""(?<Value>.*?)""", RegexOptions.IgnoreCase);
        private static readonly Regex SoftwareReleaseId = new Regex(@"Software_Release\s*=\s*""(?<Value>.*?)""", RegexOptions.IgnoreCase);
        /// <summary>
        /// [0-1]* can match zero digits, so a key with no 0 or 1 after "=" gives an empty Value. A
        /// failed match also gives an empty Value, and callers compare against "1".
        /// </summary>
        private static readonly Regex SyncModeId = new Regex(@"Sync_Mode_supp\s*=\s*(?<Value>[0-1]*)", RegexOptions.IgnoreCase);
        private static readonly Regex FreezeModeId = new Regex(@"Freeze_Mode_supp\s*=\s*(?<Value>[0-1]*)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Value is empty when the key is missing. DescriptionInstalled treats an empty Value the
        /// same as "0", meaning the device has no user parameter data.
        /// </summary>
        private static readonly Regex MaxUserPrmDataLenId = new Regex(@"Max_User_Prm_Data_Len\s*=\s*(?<Value>[0-9]*)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Captures the contents of the device.xml parameter with id 327680 of type TSlavePrmData.
        /// The lazy .*? stops at the first closing Parameter tag.
        /// </summary>
        private static readonly Regex ParameterId = new Regex(@"\<Parameter\s*ParameterId=""327680""\s*type=""local:TSlavePrmData""\>\s*(?<Value>.*?)\s*\</Parameter\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Captures only the digits of the stationStatus element. The lazy quantifier can capture
        /// an empty string, which DescriptionInstalled then skips.
        /// </summary>
        private static readonly Regex StationStatusElementId = new Regex(@"\<Element\s*name=""stationStatus""\>\s*(?<Value>[0-9]*?)\s*\</Element\>", RegexOptions.IgnoreCase);
        private static readonly Regex DPV1Support = new Regex(@"DPV1_Slave\s*=\s*(?<Value>[0-1]*)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Same opening as ParameterId, but it ends at the first closing Default tag. Replacing
        /// Value with Value plus new text therefore inserts that text just before the parameter's
        /// default block closes.
        /// </summary>
        private static readonly Regex UserPrmDataGroupElementsId = new Regex(@"\<Parameter\s*ParameterId=""327680""\s*type=""local:TSlavePrmData""\>\s*(?<Value>.*?)\s*\</Default\>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Three zero bytes, matching the ARRAY[0..2] OF BYTE declared in
        /// NewUserParameterStructType. SlavePrmData and the DPV1 handling in OnObjectAdded read
        /// back the userPrmData/userParameter names used here.
        /// </summary>
        private static readonly string ExtUserPrmDataConst = @"<Element name=""userPrmData""><Element name=""userParameter"">[0,0,0]</Element></Element>";
        private static readonly Regex SlavePrmDataStructTypeId = new Regex(@"\<StructType name=""TSlavePrmData"">\s*(?<Value>.*?)\s*</StructType>", RegexOptions.IgnoreCase);
        /// <summary>
        /// Appended to the TSlavePrmData struct. Its type local:TUsrPrmData_3_0 refers to the
        /// struct type that NewUserParameterStructType adds, so the two insertions have to happen
        /// together.
        /// </summary>
        private static readonly string NewComponentInTSlavePrmDataStructType = @"<Component identifier=""userPrmData"" type=""local:TUsrPrmData_3_0""><Default /><VisibleName name=""local:TSlavePrmData.userPrmData"">userPrmData</VisibleName></Component>";
        /// <summary>
        /// Captures the whole content of the local types namespace, where the new struct type is
        /// put in front of the existing types.
        /// </summary>
        private static readonly Regex TypeGrouId = new Regex(@"\<Types namespace=""local"">\s*(?<Value>.*?)\s*</Types>", RegexOptions.IgnoreCase);
        private static readonly string NewUserParameterStructType = @"<StructType name=""TUsrPrmData_3_0""><Component identifier=""userParameter"" type=""std:ARRAY[0..2] OF BYTE""><Default /><VisibleName name=""local:TUsrPrmData.userParameter"">userParameter</VisibleName></Component></StructType>";
        /// <summary>
        /// Used only as a marker: if the parameter defaults already contain this element,
        /// device.xml is left as it is. This stops repeated installs from adding it twice.
        /// </summary>
        private static readonly string ElementNameUserParamData = @"<Element name=""userPrmData"">";
        private int _diagInfo;
        /// <summary>
        /// Written only by the DiagInfoSize getter, which sets it again on every read.
        /// </summary>
        private int? _diagInfoSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfibusDataBase"/> class.
        /// </summary>
        protected ProfibusDataBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfibusDataBase"/> class.
        /// </summary>
        /// <param name="uniqueId">UniqueId of the profibus data</param>
        /// <param name="configuration">The configuration associated with this profibus data</param>
        protected ProfibusDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets a dictionary with the name of each slave and a list of values for each slave parameter
        /// </summary>
        public static Dictionary<string, string[]> SlavePrmData
        {
            get
            {
                // Built fresh on every read. Nothing is cached, so each access walks the whole
                // project again.
                var slavePrmDataDict = new Dictionary<string, string[]>();
                // Looks up the devices of category 32 in the primary project. Each of their direct
                // sub-objects that resolves to a device is treated as a slave.
                var profibusMasterDevices = CoDeSysDeviceHelper.GetDevicesByCategory(
                    _3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle,
                    32);
                foreach (var profibusMasterDevice in profibusMasterDevices)
                {
                    foreach (var subObject in profibusMasterDevice.MetaObject.SubObjectGuids)
                    {
                        var device = CoDeSysDeviceHelper.GetDevice(profibusMasterDevice.MetaObject.ProjectHandle, subObject);
                        if (device != null)
                        {
                            foreach (IConnector connector in device.Connectors)
                            {
                                // Parameter 327680 is checked on every connector of the slave, not
                                // only on one connector.
                                IParameter parameter = ParameterHelper.GetConnectorParameter(327680L, connector);
                                // Adds only connectors whose parameter has a userPrmData element
                                // with sub-elements. The userParameter child is then read without
                                // a check of its own.
                                if (parameter != null && parameter.HasSubElements && parameter.SubElements["userPrmData"] != null && parameter.SubElements["userPrmData"].HasSubElements)
                                {
                                    // Turns the array text into its items. For example "[1,2,3]"
                                    // becomes "1,2,3" and then {"1","2","3"}; any spaces stay in
                                    // the items. Dictionary.Add throws if the same device name is
                                    // added twice, for example when two connectors of one device
                                    // both pass the check.
                                    slavePrmDataDict.Add(device.MetaObject.Name, parameter.SubElements["userPrmData"].SubElements["userParameter"].Value.Trim('[', ']').Split(','));
                                }
                            }
                        }
                    }
                }

                return slavePrmDataDict;
            }
        }

        /// <summary>
        /// Gets or sets the diagnostic info address.
        /// </summary>
        public int DiagInfoAddress
        {
            get { return this._diagInfo; }
            set { this._diagInfo = value; }
        }

        /// <summary>
        /// Gets or sets the diagnostic info.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public override IecVariableRange DiagInfo
        {
            // The range is rebuilt on each read from the stored start address and a size queried
            // from the device object again.
            get { return DeviceHelper.MakeDiagAddress(this.DiagInfoAddress, this.DiagInfoSize); }
            // Only the start address is kept. The size of the assigned range is dropped because
            // DiagInfoSize is always taken from the device.
            set { this.DiagInfoAddress = value.Start.Address; }
        }

        /// <summary>
        /// Gets the size of the diagnostic info.
        /// </summary>
        public override int DiagInfoSize
        {
            get
            {
                // Asks the device object on every read. The result follows the current device
                // configuration and is not a stored value.
                this._diagInfoSize = ProfibusHelper.GetInternalDiagnosticsSize(this.DeviceObject);
                return this._diagInfoSize.Value;
            }
        }

        /// <summary>
        /// Initializes the profibus hooks.
        /// </summary>
        public static void InitProfibusHooks()
        {
            // Each call adds one more subscription. If this is called twice, every removal is
            // handled twice.
            ObjectMgr.ObjectRemoved += ObjectMgr_ObjectRemoved;
        }

        /// <summary>
        /// Method to verify if the tag exist in GSD content.
        /// </summary>
        /// <param name="gsdFileContent">String with the GSD content.</param>
        /// <param name="tag">String that indicates the tag</param>
        /// <returns>Boolean informing if tag exist or not</returns>
        public static bool VerifyTagExistInGSD(string gsdFileContent, string tag)
        {
            // Finds an occurrence of the tag that is not directly preceded by ';', the GSD comment
            // marker.
            if (gsdFileContent.Contains(tag))
            {
                var index = gsdFileContent.IndexOf(tag);
                // A tag at position 0 counts as found. If the tag follows ';', the search goes on
                // in the text after it. For example, in "x;Tag Tag" the first hit is preceded by
                // ';', and the recursion on " Tag" then finds a hit preceded by a space and
                // returns true.
                return index == 0 || !gsdFileContent.Substring(index - 1, 1).Equals(";") || VerifyTagExistInGSD(gsdFileContent.Substring(index + tag.Length), tag);
            }

            return false;
        }

        /// <summary>
        /// Returns a device data object created from a device object
        /// </summary>
        /// <param name="device">The device object</param>
        /// <param name="config">The configuration associated with this device</param>
        /// <returns>The specific device data</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IDeviceObject type is correct here")]
        public static DeviceDataBase From(IDeviceObject device, Configuration config)
        {
            // Always builds a ProfibusData, whatever the device's category, and keys it by the
            // device object's own GUID.
            return new ProfibusData(device.MetaObject.ObjectGuid, config);
        }

        /// <summary>
        /// Processor that runs when an object is added
        /// </summary>
        /// <param name="sender">Object that called the processor</param>
        /// <param name="e">Event args associated with this event</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers", Justification = "Event handler is visible in order to control execution order")]
        public static void OnObjectAdded(object sender, ObjectEventArgs e)
        {
            // The added object is read back from the object manager. Its Object may not be a
            // device, in which case nothing happens.
            IMetaObject object_to_add = ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid);
            IDeviceObject added_device = object_to_add.Object as IDeviceObject;

            int[] cat = added_device != null ? added_device.DeviceInfo.Categories : null;
            if (cat != null)
            {
                // Safety modules are accepted even when their categories are not Profibus
                // categories.
                if (ProfibusHelper.IsProfibus(cat) || ProfibusHelper.IsProfibusSafeModule(added_device))
                {
                    // Masters get only their offset set. The early return also skips the station
                    // numbering further down.
                    if (ProfibusHelper.IsProfibusMaster(added_device.DeviceInfo.Categories))
                    {
                        ProfibusHelper.SetProfibusOffset(added_device);
                        return;
                    }
                    else
                    {
                        // The configuration is looked up from the added object's own GUID.
                        Configuration new_parent = GetConfiguration(object_to_add.ProjectHandle, object_to_add.ObjectGuid);
                        // A new record is created only when the configuration has no stored record
                        // that it can restore for this GUID, for example when an undone removal is
                        // redone.
                        if (new_parent != null && !new_parent.RestoreDevice(new_parent.GetDevice(object_to_add.ObjectGuid, false)))
                        {
                            DeviceDataBase device_data = From(added_device, new_parent);
                            device_data.ParentUniqueId = object_to_add.ParentObjectGuid;

                            new_parent.AddDevice(device_data);
                            new_parent.SaveToStream();

                            // The CPU master tool connector is read once per added device.
                            // Parameter 2231369733 on that connector decides whether IO channels
                            // are moved to new addresses.
                            IConnector connector = ParameterHelper.GetCpuMasterToolConnector(e.ProjectHandle);
                            IParameter parameter = ParameterHelper.GetConnectorParameter(2231369733L, connector);

                            // bool.Parse accepts only "True" or "False" in any letter case. Any
                            // other value text throws here.
                            if (parameter != null && bool.Parse(parameter.Value) == true)
                            {
                                foreach (IConnector con in ((_3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid).Object as IDeviceObject).Connectors))
                                {
                                    foreach (IParameter parab in con.HostParameterSet)
                                    {
                                        // Only input and output channels are moved. Other host
                                        // parameters keep their mapping.
                                        if (parab.ChannelType == ChannelType.Input || parab.ChannelType == ChannelType.Output)
                                        {
                                            bool isInput = parab.ChannelType == ChannelType.Input;

                                            // Sets the device's IO channels starting at the first available address
                                            IMetaObject maObject_write = ObjectMgr.GetObjectToModify(e.ProjectHandle, e.ObjectGuid);
                                            IParameter8 connectorParameter =
                                                ParameterHelper.GetConnectorParameter(
                                                    parab.Id,
                                                    ParameterHelper.GetConnector(maObject_write.Object as IDeviceObject, con.ModuleType));

                                            // The current address is parsed only to learn its
                                            // size, so the new address keeps the same width.
                                            IecVariable iecAddr = new IecVariable(connectorParameter.IoMapping.IecAddress);
                                            connectorParameter.IoMapping.AutomaticIecAddress = false;
                                            // Automatic addressing is switched off first so that
                                            // the explicit address is the one kept.
                                            connectorParameter.IoMapping.IecAddress = CoDeSysDeviceHelper.GetNextIECAddress(isInput, iecAddr.Size, Guid.Empty);
                                            // The modifiable object is fetched and committed once
                                            // per channel, so each channel is written back before
                                            // the next one is handled.
                                            ObjectMgr.SetObject(maObject_write, true, null);
                                        }
                                    }
                                }
                            }

                            // Only the first repository source is searched. Its local path plus
                            // the device type number gives the folder that holds one sub-folder
                            // per vendor.
                            Uri thePath = new Uri(ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>().Sources[0].LocationUrl);
                            StringBuilder sb = new StringBuilder(thePath.LocalPath + @"\");
                            sb.Append($"{added_device.DeviceIdentification.Type.ToString(CultureInfo.InvariantCulture)}");
                            DirectoryInfo profibusSlaveVendorDirectory = new DirectoryInfo(sb.ToString());

                            // Check if Soft PLC has ECR
                            if (RedundancyHelper.IsClusterRedundantEnabled(e.ProjectHandle))
                            {
                                bool isDPV1SupportEnabled = false;

                                // Folder names are URL-unescaped before they are compared with the
                                // device id and version. The search stops at the first vendor
                                // folder that matches.
                                foreach (DirectoryInfo vendorId in profibusSlaveVendorDirectory.GetDirectories())
                                {
                                    if (Uri.UnescapeDataString(vendorId.Name).Equals(added_device.DeviceIdentification.Id))
                                    {
                                        foreach (DirectoryInfo slaveFolder in vendorId.GetDirectories())
                                        {
                                            if (Uri.UnescapeDataString(slaveFolder.Name).Equals(added_device.DeviceIdentification.Version))
                                            {
                                                foreach (FileInfo file in slaveFolder.GetFiles())
                                                {
                                                    // Accepts extensions of exactly three letters that
                                                    // start with "GS". For example ".gsd" and ".GSE"
                                                    // pass, while ".gs" or ".gsdx" do not.
                                                    if (file.Extension.ToUpperInvariant().Contains(".GS") && file.Extension.Trim('.').ToCharArray().Length == 3)
                                                    {
                                                        string gsdFileContent = new StreamReader(file.FullName).ReadToEnd();
                                                        // Only the first DPV1_Slave entry in the file
                                                        // counts. A missing key leaves support turned off.
                                                        isDPV1SupportEnabled = DPV1Support.Match(gsdFileContent).Groups["Value"].Value == "1" ? true : false;
                                                        break;
                                                    }
                                                }

                                                // After the version folder that matches, no other
                                                // version folder is looked at, even if it held no
                                                // GSD file.
                                                break;
                                            }
                                        }

                                        break;
                                    }
                                }

                                if (isDPV1SupportEnabled)
                                {
                                    // Connector 33 holds the slave parameter that contains
                                    // userPrmData.
                                    IConnector connectorTSlaveConDP = ParameterHelper.GetConnector(added_device, 33);

                                    // Verify if the connector is null because the device can be part of ENI.
                                    if (connectorTSlaveConDP != null)
                                    {
                                        IParameter paramTSlaveConDP = ParameterHelper.GetConnectorParameter(327680L, connectorTSlaveConDP);
                                        if (paramTSlaveConDP != null && paramTSlaveConDP.HasSubElements && paramTSlaveConDP.SubElements.Contains("userPrmData"))
                                        {
                                            IDataElement userPrmData = paramTSlaveConDP.SubElements["userPrmData"];
                                            if (userPrmData != null && userPrmData.HasSubElements && userPrmData.SubElements.Contains("userParameter"))
                                            {
                                                // Nothing changes unless the user answers Yes.
                                                // Answering No keeps the bytes as they are.
                                                if (VeltebexMessageBox.ShowQuestion(Strings.DPV1SupportParameter_Disabled, MessageBoxButtons.YesNo) == DialogResult.Yes)
                                                {
                                                    byte[] array = ParameterHelper.ConvertStringParamToByteArray(userPrmData.SubElements["userParameter"].Value);
                                                    // Masking with 59 (binary 00111011) clears bits 2, 6
                                                    // and 7 of the first byte. For example 0xFF becomes
                                                    // 0x3B, and 0x84 becomes 0x00.
                                                    array[0] = (byte)(array[0] & 59);
                                                    string param = ParameterHelper.ConvertByteArrayToStringParam(array);

                                                    // The changed value is written back through an
                                                    // editor on the device's meta object, and the editor
                                                    // is then saved.
                                                    Editor editor = new Editor(added_device.MetaObject);
                                                    ParameterHelper.SetParameter(param, editor, paramTSlaveConDP, "userPrmData", "userParameter");
                                                    editor.Save(true);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Runs for every non-master slave, including ones whose record was restored
                    // rather than newly created.
                    if (ProfibusHelper.IsProfibusSlave(added_device.DeviceInfo.Categories))
                    {
                        // Numbering applies only to a paste that is not part of a cut, or to a
                        // redo. Cut-and-paste keeps the existing station numbers.
                        if ((CoDeSysDeviceHelper.IsPasting == true && CoDeSysDeviceHelper.IsCutting == false) || CoDeSysDeviceHelper.IsRedo == true)
                        {
                            if (added_device != null)
                            {
                                if (added_device != null && ObjectMgr.ExistsObject(added_device.MetaObject.ProjectHandle, added_device.MetaObject.ParentObjectGuid) == true)
                                {
                                    // Holds the highest station number, read from parameter
                                    // 327681, across all devices under the same parent. The added
                                    // device is also a child there, so its current number counts
                                    // too.
                                    int max = 0;
                                    IMetaObject profibusMasterMetaObject = ObjectMgr.GetObjectToRead(added_device.MetaObject.ProjectHandle, added_device.MetaObject.ParentObjectGuid);
                                    if (profibusMasterMetaObject != null)
                                    {
                                        foreach (Guid id in profibusMasterMetaObject.SubObjectGuids)
                                        {
                                            IMetaObject subObjectMetaObject = ObjectMgr.GetObjectToRead(added_device.MetaObject.ProjectHandle, id);
                                            if (subObjectMetaObject.Object != null && subObjectMetaObject.Object is IDeviceObject)
                                            {
                                                foreach (IConnector connector in (subObjectMetaObject.Object as IDeviceObject).Connectors)
                                                {
                                                    if (connector.HostParameterSet.Contains(327681L))
                                                    {
                                                        string stationNumber = connector.HostParameterSet.GetParameter(327681L).Value;
                                                        // An empty value counts as 0. Non-numeric text makes
                                                        // Convert.ToInt32 throw.
                                                        int nr = !string.IsNullOrEmpty(stationNumber) ? Convert.ToInt32(stationNumber, CultureInfo.InvariantCulture) : 0;
                                                        max = nr > max ? nr : max;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Each matching connector gets the next free number. For
                                    // example, with sibling numbers 3 and 5, a device with one
                                    // such connector gets 6.
                                    foreach (IConnector connector in added_device.Connectors)
                                    {
                                        if (connector.HostParameterSet.Contains(327681L))
                                        {
                                            max++;
                                            connector.HostParameterSet.GetParameter(327681L).Value = max.ToString(CultureInfo.InvariantCulture);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method designed to be used in DescriptionInstalled callback, to install device description in device.xml (this.xml)
        /// </summary>
        /// <param name="sender">Object that called the callback</param>
        /// <param name="e">Event args associated with this event</param>
        public static void DescriptionInstalled(object sender, DeviceRepositoryEventArgs e)
        {
            // Only slave types are patched. The type number is wrapped in an array so the category
            // check can be reused.
            if (ProfibusHelper.IsProfibusSlave(new int[] { e.DeviceIdentification.Type }))
            {
                Uri thePath = new Uri(e.RepositorySource.LocationUrl);
                StringBuilder sb = new StringBuilder(thePath.LocalPath);
                sb.Append($@"\{e.DeviceIdentification.Type}");

                // Looks only in the folder of the source that raised the event, under its device
                // type number.
                foreach (var brand in Directory.GetDirectories(sb.ToString()))
                {
                    // The whole folder path is searched for the device id text before its first
                    // space.
                    if (brand.Contains(e.DeviceIdentification.Id.Split(' ')[0]))
                    {
                        foreach (var version in Directory.GetDirectories(brand))
                        {
                            // Each version folder is handled on its own, and its station status
                            // value is worked out again from its own files.
                            int statusStationValue = 0;
                            string gsdFile = string.Empty;
                            string deviceXmlFile = string.Empty;
                            DirectoryInfo directoryInfo = new DirectoryInfo(version);

                            // If a folder holds more than one GSD-like file, the last one listed
                            // is used. device.xml must match the name exactly, including letter
                            // case.
                            foreach (var file in directoryInfo.EnumerateFiles())
                            {
                                if (file.Extension.ToUpperInvariant().Contains(".GS") && file.Extension.Trim('.').ToCharArray().Length == 3)
                                {
                                    gsdFile = file.FullName;
                                }

                                if (file.Name.Equals("device.xml"))
                                {
                                    deviceXmlFile = file.FullName;
                                }
                            }

                            // Folders without a GSD file are skipped.
                            if (!string.IsNullOrWhiteSpace(gsdFile))
                            {
                                string gsdFileContent = new StreamReader(gsdFile).ReadToEnd();
                                Match match = RevisionId.Match(gsdFileContent);
                                string revisionId = match.Groups["Value"].Value;
                                match = HardwareReleaseId.Match(gsdFileContent);
                                string hardwareId = match.Groups["Value"].Value;
                                match = SoftwareReleaseId.Match(gsdFileContent);
                                string softwareId = match.Groups["Value"].Value;

                                // Verify version
                                if (!string.IsNullOrWhiteSpace(revisionId) && !string.IsNullOrWhiteSpace(hardwareId) && !string.IsNullOrWhiteSpace(softwareId))
                                {
                                    // The GSD must give all three values, and each of them has to
                                    // appear somewhere in the installed version string. Otherwise
                                    // the folder is left unchanged.
                                    if (e.DeviceIdentification.Version.Contains(revisionId) && e.DeviceIdentification.Version.Contains(hardwareId) && e.DeviceIdentification.Version.Contains(softwareId))
                                    {
                                        match = SyncModeId.Match(gsdFileContent);
                                        // True only for the exact value "1"; an empty or "0" value
                                        // gives false.
                                        bool syncMode = !string.IsNullOrWhiteSpace(match.Groups["Value"].Value) && match.Groups["Value"].Value == "1" ? true : false;
                                        match = FreezeModeId.Match(gsdFileContent);
                                        bool freezeMode = !string.IsNullOrWhiteSpace(match.Groups["Value"].Value) && match.Groups["Value"].Value == "1" ? true : false;

                                        if (!string.IsNullOrWhiteSpace(deviceXmlFile))
                                        {
                                            XmlDocument deviceXml = new XmlDocument();
                                            deviceXml.XmlResolver = null;
                                            deviceXml.Load(deviceXmlFile);

                                            // The regexes work on the serialized XML text. The
                                            // edits below replace text in InnerXml, and setting
                                            // InnerXml reparses the whole document.
                                            match = ParameterId.Match(deviceXml.InnerXml);
                                            string parameterGroup = match.Groups["Value"].Value;
                                            match = StationStatusElementId.Match(parameterGroup);
                                            string groupElementStationStatus = match.Groups["Value"].Value;
                                            // If parsing fails, the value falls back to 0. For
                                            // example, an empty capture gives 0.
                                            statusStationValue = int.TryParse(groupElementStationStatus, out statusStationValue) ? statusStationValue : 0;
                                            Match matchUserPrmDataLen = MaxUserPrmDataLenId.Match(gsdFileContent);
                                            // A missing Max_User_Prm_Data_Len or a value of 0
                                            // counts as having no user parameter data. Such
                                            // devices get no status bits and no new elements.
                                            bool isDeviceWithoutUserPrmData = matchUserPrmDataLen.Groups["Value"].Value == "0" || matchUserPrmDataLen.Groups["Value"].Value == string.Empty ? true : false;

                                            // Sets bit 5 (32) for sync mode and bit 4 (16) for
                                            // freeze mode. For example, a status of 128 with both
                                            // modes becomes 176.
                                            if (syncMode && !isDeviceWithoutUserPrmData)
                                            {
                                                statusStationValue |= 32;
                                            }

                                            if (freezeMode && !isDeviceWithoutUserPrmData)
                                            {
                                                statusStationValue |= 16;
                                            }

                                            // Step 1
                                            // Insert in the right position
                                            if (!string.IsNullOrEmpty(groupElementStationStatus))
                                            {
                                                // match here is still the stationStatus match, so
                                                // only the number inside that element is swapped.
                                                // The whole element text is then replaced wherever
                                                // it occurs in the document.
                                                string newParameterGroup = match.ToString().Replace(groupElementStationStatus, statusStationValue.ToString(CultureInfo.InvariantCulture));
                                                deviceXml.InnerXml = deviceXml.InnerXml.Replace(match.ToString(), newParameterGroup);
                                            }

                                            // Step 2.1
                                            match = UserPrmDataGroupElementsId.Match(deviceXml.InnerXml);

                                            // Group
                                            string userPrmData = match.Groups["Value"].Value;

                                            // verify if the groupElement already exist
                                            if (!userPrmData.Contains(ElementNameUserParamData))
                                            {
                                                // The element from ExtUserPrmDataConst is added only
                                                // for devices with user parameter data. For the
                                                // others the replacement leaves the text as it is.
                                                string newParameterGroupELements = match.ToString().Replace(userPrmData, userPrmData + (isDeviceWithoutUserPrmData ? string.Empty : ExtUserPrmDataConst.ToString(CultureInfo.InvariantCulture)));
                                                deviceXml.InnerXml = deviceXml.InnerXml.Replace(match.ToString(), newParameterGroupELements);

                                                // Step 2.2
                                                match = SlavePrmDataStructTypeId.Match(deviceXml.InnerXml);
                                                // Captures the current components of TSlavePrmData
                                                // so the new userPrmData component can be added
                                                // after them.
                                                string slavePreDataStructType = match.Groups["Value"].Value;

                                                if (!isDeviceWithoutUserPrmData)
                                                {
                                                    // The component refers to local:TUsrPrmData_3_0.
                                                    // Step 2.3 adds that type, so these two steps run
                                                    // under the same condition.
                                                    string newSlavePrmDataStructTypeValue = match.ToString().Replace(slavePreDataStructType, slavePreDataStructType + NewComponentInTSlavePrmDataStructType.ToString(CultureInfo.InvariantCulture));
                                                    deviceXml.InnerXml = deviceXml.InnerXml.Replace(match.ToString(), newSlavePrmDataStructTypeValue);
                                                }

                                                // Step 2.3
                                                match = TypeGrouId.Match(deviceXml.InnerXml);
                                                var typeGroup = match.Groups["Value"].Value;
                                                if (!isDeviceWithoutUserPrmData)
                                                {
                                                    // The new struct type is put before the existing
                                                    // local types.
                                                    string newTypeGroup = match.ToString().Replace(typeGroup, NewUserParameterStructType.ToString(CultureInfo.InvariantCulture) + typeGroup);
                                                    deviceXml.InnerXml = deviceXml.InnerXml.Replace(match.ToString(), newTypeGroup);
                                                }
                                            }

                                            // Save
                                            deviceXml.Save(deviceXmlFile);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the var declaration
        /// </summary>
        /// <returns>An IVarDeclaration for this object</returns>
        public override IVarDeclaration GetVarDeclaration()
        {
            // Reading DiagInfoSize queries the device. Devices without diagnostics get no
            // variable, and callers receive null.
            if (this.DiagInfoSize > 0)
            {
                return new GvlVarDeclaration(GvlVarDeclaration.GetVarName(this.MetaObject.Name))
                {
                    Address = this.DiagInfo.Start.ToString(),
                    Type = string.IsNullOrEmpty(ProfibusHelper.GetDiagnosticsVarType(this.DeviceObject)) ?
                           "BYTE" : ProfibusHelper.GetDiagnosticsVarType(this.DeviceObject)
                };
            }

            return null;
        }

        /// <summary>
        /// Carries out verification of the current device if applicable.
        /// </summary>
        /// <param name="verifier">The Verifier that contains the device verifiable.</param>
        /// <param name="afterCompile">A boolean indicating if should be verified after the application compilation.</param>
        public virtual void Verify(IVerifier verifier, bool afterCompile)
        {
            // Checks run only before compilation. The call after compilation does nothing.
            if (afterCompile)
            {
                return;
            }

            // Only modules have their IO descriptions checked. Other Profibus devices pass without
            // checks.
            if (ProfibusHelper.IsProfibusModule(this.DeviceObject.DeviceInfo.Categories))
            {
                DeviceHelper.VerifyIODescriptionsOfDevices(this, verifier);
            }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible")]
        private static void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e)
        {
            // Only device objects are handled; any other removed object is ignored.
            IDeviceObject deviceObject = e.MetaObject.Object as IDeviceObject;
            if (deviceObject != null)
            {
                if (ProfibusHelper.IsProfibus(deviceObject.DeviceInfo.Categories) || ProfibusHelper.IsProfibusSafeModule(deviceObject))
                {
                    // Masters have no record, matching OnObjectAdded, which creates none for them.
                    if (ProfibusHelper.IsProfibusMaster(deviceObject.DeviceInfo.Categories))
                    {
                        return;
                    }

                    // The configuration is looked up from the parent's GUID, while OnObjectAdded
                    // uses the object's own GUID.
                    Configuration parent = GetConfiguration(e.MetaObject.ProjectHandle, e.MetaObject.ParentObjectGuid);
                    if (parent != null)
                    {
                        DeviceDataBase device_data = parent.GetDevice(e.MetaObject.ObjectGuid);
                        // The record is removed and the configuration is saved right away, so the
                        // stored configuration matches the project tree.
                        parent.RemoveDevice(device_data);

                        parent.SaveToStream();
                    }
                }
            }
        }
    }
}
