/*
 * Holds the editable state of a module attached to a local adapter: the EDS files the device
 * offers, the chosen one, and the identity values read from it. LoadData fills the lists from the
 * device's additional files, restores the choice from string parameter 1 and loads identity from
 * that EDS. SaveData writes the identity values into struct parameter 2 and the choice into
 * parameter 1. It then rebuilds channels through LocalModuleMapping against the parent adapter's
 * communication module EDS and stores the adapter's config version. GetIoSize reads back the
 * configuration structs and assembly IDs that the mapping wrote.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.DeviceEditorCIP.Parameters;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;
namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
    public class LocalModuleModel : AbstractViewModel
    {
        public LocalModuleModel()
            : base()
        {
        }

        /// <summary>
        /// An adapter model passed here is discarded by LoadData, which clears the cache so
        /// AdapterModel loads it again from the parent object.
        /// </summary>
        public LocalModuleModel(LocalAdapterModel adapterModel)
        {
            _adapterModel = adapterModel;
        }
        #region AbstractViewModel override Methods
        /// <summary>
        /// When no entry matches the selected key, Find returns a default pair and this property
        /// gives null, which SaveData treats as nothing to save.
        /// </summary>
        public CIPEDSFile EDSFile
        {
            get
            {
                return _moduleEDSFileList.Find(delegate(KeyValuePair<string, CIPEDSFile> item)
                {
                    return item.Key.Equals(_selectedModule.Key);
                }).Value;
            }
        }

        /// <summary>
        /// Each key is an additional-file reference key and each value is the product name shown
        /// for it; only files that contain an EDS are listed.
        /// </summary>
        public List<KeyValuePair<string, string>> ModuleList
        {
            get
            {
                return _moduleList;
            }
            set
            {
                _moduleList = value;
            }
        }

        public KeyValuePair<string, string> SelectedModule
        {
            get
            {
                return _selectedModule;
            }
            set
            {
                // Selecting the same key again does nothing, so identity values edited by hand are
                // not reset by a repeated selection.
                if (_selectedModule.Key != value.Key)
                {
                    _selectedModule = value;
                    //Load EDS file information from the selected module
                    CIPEDSFile edsFile = _moduleEDSFileList.Find(delegate(KeyValuePair<string, CIPEDSFile> item)
                    {
                        return item.Key.Equals(_selectedModule.Key);
                    }).Value;

                    // Overwrites the identity values with those of the newly selected EDS, so
                    // manual edits are lost when the module changes.
                    LoadDeviceInformation(edsFile);

                    NotifyPropertyChanged("_selectedModule");
                }
            }
        }

        /// <inheritdoc cref="AbstractViewModel"/>   
        public String VendorName
        {
            get
            {
                return _deviceInformation.VendorName;
            }
            set
            {
                // Each identity setter raises a notification only when the value changes; the
                // value lives in _deviceInformation, which SaveData writes to parameter 2.
                if (_deviceInformation.VendorName != value)
                {
                    _deviceInformation.VendorName = value;
                    NotifyPropertyChanged("VendorName");
                }
            }
        }

        /// <inheritdoc cref="AbstractViewModel"/>
        public UInt16 VendorID
        {
            get
            {
                return _deviceInformation.VendorID;
            }
            set
            {
                if (_deviceInformation.VendorID != value)
                {
                    _deviceInformation.VendorID = value;
                    NotifyPropertyChanged("VendorID");
                }
            }
        }

        /// <inheritdoc cref="AbstractViewModel"/>
        public UInt16 DeviceType
        {
            get
            {
                return _deviceInformation.DeviceType;
            }
            set
            {
                if (_deviceInformation.DeviceType != value)
                {
                    _deviceInformation.DeviceType = value;
                    NotifyPropertyChanged("DeviceType");
                }
            }
        }

        /// <inheritdoc cref="AbstractViewModel"/>
        public UInt16 ProductCode
        {
            get
            {
                return _deviceInformation.ProductCode;
            }
            set
            {
                if (_deviceInformation.ProductCode != value)
                {
                    _deviceInformation.ProductCode = value;
                    NotifyPropertyChanged("ProductCode");
                }
            }
        }

        public String ProductName
        {
            get
            {
                return _deviceInformation.ProductName;
            }
            set
            {
                if (_deviceInformation.ProductName != value)
                {
                    _deviceInformation.ProductName = value;
                    NotifyPropertyChanged("ProductName");
                }
            }
        }

        /// <inheritdoc cref="AbstractViewModel"/>
        public UInt16 MajorRevision
        {
            get
            {
                return _deviceInformation.MajorRevision;
            }
            set
            {
                if (_deviceInformation.MajorRevision != value)
                {
                    _deviceInformation.MajorRevision = value;
                    NotifyPropertyChanged("MajorRevision");
                }
            }
        }

        /// <inheritdoc cref="AbstractViewModel"/>
        public UInt16 MinorRevision
        {
            get
            {
                return _deviceInformation.MinorRevision;
            }
            set
            {
                if (_deviceInformation.MinorRevision != value)
                {
                    _deviceInformation.MinorRevision = value;
                    NotifyPropertyChanged("MinorRevision");
                }
            }
        }

        public bool ModuleSelectionEnabled
        {
            get
            {
                return _xModuleSelectionEnabled;
            }
            set
            {
                // Unlike the identity properties, this setter raises no change notification.
                if (_xModuleSelectionEnabled != value)
                {
                    _xModuleSelectionEnabled = value;
                }
            }
        }

        /// <summary>
        /// Name of this module (adapter or device).
        /// </summary>
        public string DeviceName
        {
            get
            {
                // A missing link anywhere in the chain gives an empty name instead of null.
                return Connector?.GetDeviceObject()?.MetaObject?.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// Connector of this module (adapter or device).
        /// </summary>
        public IConnector Connector
        {
            get { return _con; }
        }

        /// <summary>
        /// Returns the assembly instance id and the size (in bytes) of this module's I/O image.
        /// </summary>
        /// <param name="direction">Read (Input) or Write (Output)</param>
        /// <param name="AssemblyID"> Assembly instance id which corresponds to this module's I/O image</param>
        /// <returns>Size (in bytes) of module's I/O image</returns>
        public uint GetIoSize(ChannelType direction, out uint AssemblyID)
        {
            CIPParameterSet paramSet = new CIPParameterSet(Connector.HostParameterSet as IParameterSet2);
            long parameterIdStart;
            long parameterIdEnd;
            long paramIdAssemblyID;
            uint ioSize = 0;
            AssemblyID = 0;

            // The ID ranges match those LocalModuleMapping writes: input structs from 30000 with
            // the ID in parameter 10, and output structs from 40000 with parameter 11. Any other
            // direction returns 0 with AssemblyID 0.
            if (direction == ChannelType.Input)
            {
                parameterIdStart = 30000;
                parameterIdEnd = 39999;
                paramIdAssemblyID = 10;
            }
            else if (direction == ChannelType.Output)
            {
                parameterIdStart = 40000;
                parameterIdEnd = 49999;
                paramIdAssemblyID = 11;
            }
            else
            {
                return 0;
            }

            // Example: input structs at 30000, 30001 and 30002 with DataSize 2, 4 and 1, and none
            // at 30003, give 7 bytes.
            long currentParamId = parameterIdStart;
            while (parameterIdStart <= parameterIdEnd)
            {
                StructParameter sp = paramSet.ReadStruct(currentParamId);
                // The sum ends at the first ID with no struct, so a gap hides every struct after
                // it.
                if (sp.Exists)
                {
                    ioSize += sp.ReadNumber<byte>("DataSize");
                    currentParamId++;
                    continue;
                }
                else
                {
                    break;
                }
            }

            NumberParameter<uint> np = paramSet.ReadNumber<uint>(paramIdAssemblyID);
            // AssemblyID stays 0 when the reference parameter was never written.
            if (np.Exists)
            {
                AssemblyID = np.NumericValue;
            }

            return ioSize;
        }

        /// <inheritdoc cref="AbstractViewModel"/>
        public override void LoadData(IConnector con)
        {
            // Any failure is swallowed by the empty catch, which keeps whatever state was set
            // before it.
            try
            {
                // The connector is stored first because the AdapterModel getter used below needs
                // it.
                _con = con;
                // ConfigVersion is this module's stored version, while the mapping is built with
                // the adapter's version.
                ConfigVersion = ENIPConfigVersionManager.GetConfigVersion(con.GetDeviceObject());
                _mapping = new LocalModuleMapping(con, AdapterModel.ConfigVersion);
                _moduleList = new List<KeyValuePair<string, string>>();
                _moduleEDSFileList = new List<KeyValuePair<string, CIPEDSFile>>();

                foreach (string fileDescription in con.GetDeviceObject().DeviceInfo.AdditionalFiles.FileRefKeys)
                {
                    CIPEDSFile edsFile = EDSHelper.LoadEDSFile(con, fileDescription);
                    // Files without an EDS are kept in the lookup list but are not offered for
                    // selection.
                    if (edsFile.HasEDSFile)
                    {
                    KeyValuePair<string, string> kp = new KeyValuePair<string, string>(fileDescription, edsFile.Device.ProductName);
                    _moduleList.Add(kp);
                    }
                    _moduleEDSFileList.Add(new KeyValuePair<string, CIPEDSFile>(fileDescription, edsFile));
                }
                // Drops the adapter model loaded while the mapping was built, so the next
                // AdapterModel access loads it again.
                _adapterModel = null;
                CIPParameterSet paramSet = new CIPParameterSet(con.HostParameterSet as IParameterSet2);
                StringParameter selectedModuleKey = paramSet.ReadString(1);
                // An empty or missing stored key leaves the previous selection in place, and a key
                // not found in the module list makes Find return a default pair with a null key.
                if (selectedModuleKey.Exists && selectedModuleKey.Parameter.Value.Equals(string.Empty) == false)
                {
                    _selectedModule = _moduleList.Find(delegate(KeyValuePair<string, string> item)
                    {
                        return item.Key.Equals((string)selectedModuleKey);
                    });
                }                
                AccessRight selectedModuleKeyAccess = ((IParameter)(IParameter2)selectedModuleKey.Parameter).GetAccessRight(false);
                // A read-only selection parameter disables module selection.
                if (selectedModuleKeyAccess == AccessRight.Read)
                {
                    ModuleSelectionEnabled = false;
                }
                else
                {
                    ModuleSelectionEnabled = true;
                }
                // The EDS for the selection is loaded again from the connector rather than taken
                // from the list built above.
                CIPEDSFile moduleEdsFile = EDSHelper.LoadEDSFile(con, _selectedModule.Key);
                LoadDeviceInformation(moduleEdsFile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Local Adapter model which contain the module
        /// </summary>
        public LocalAdapterModel AdapterModel
        {
            get
            {
                // The model is loaded only once per cache reset, and only after a connector is
                // stored; otherwise null is returned.
                if (_adapterModel == null && _con != null)
                {
                    IDeviceObject device = _con.GetDeviceObject();
                    // The adapter connector is located through the project handle and the parent
                    // object of this module's device.
                    IConnector LocalAdapterConnector = LocalAdapterHelper.GetLocalAdapterConnector(device.MetaObject.ProjectHandle, device.MetaObject.ParentObjectGuid);
                    _adapterModel = new LocalAdapterModel();
                    _adapterModel.LoadData(LocalAdapterConnector);
                }
                return _adapterModel;
            }
        }

        /// <summary>
        /// Config version
        /// </summary>
        public Version ConfigVersion
        {
            get;
            private set;
        }

        /// <inheritdoc cref="AbstractViewModel"/>
        public override void SaveData(IConnector con)
        {
            CIPParameterSet paramSet = new CIPParameterSet(con.HostParameterSet as IParameterSet2);
            //Try Saving
            try
            {
                // Nothing is written when no EDS file matches the selected key.
                if (EDSFile != null)
                {
                    StructParameter structParam = paramSet.ReadStruct(2);
                    structParam.Write("VendorName", _deviceInformation.VendorName);
                    structParam.Write("VendorID", _deviceInformation.VendorID);
                    structParam.Write("ProductName", _deviceInformation.ProductName);
                    structParam.Write("ProductCode", _deviceInformation.ProductCode);
                    structParam.Write("MajorRevision", _deviceInformation.MajorRevision);
                    structParam.Write("MinorRevision", _deviceInformation.MinorRevision);

                    // The selected key is written wrapped in single quotes.
                    paramSet.ReadString(1).Parameter.Value = string.Format("'{0}'", _selectedModule.Key);
                    // A fresh mapping is built on the connector being saved, which may differ from
                    // the one given to LoadData.
                    _mapping = new LocalModuleMapping(con, AdapterModel.ConfigVersion);
                    CIPEDSFile moduleEDSFile = _moduleEDSFileList.Find(delegate(KeyValuePair<string, CIPEDSFile> item)
                    {
                        return item.Key.Equals(_selectedModule.Key);
                    }).Value;

                    // Channels and configuration structs are regenerated from the module EDS, with
                    // its assemblies resolved against the adapter's communication module EDS.
                    _mapping.CreateMapping(moduleEDSFile, AdapterModel.CommunicationModule.EDSFile);

                    // The adapter's config version is stored after mapping, so the recorded
                    // version matches the rule CreateMapping used to classify assemblies.
                    ENIPConfigVersionManager.SetVersion(con, AdapterModel.ConfigVersion);
                }
            }
            catch
            {
                // Any failure in the steps above is reported through the message service; changes
                // already written are not undone here.
                APEnvironment.MessageService.Error(Strings.ErrorSaveParameters, "ErrorSaveParameters", null);
            }
        }
        #endregion

        private void LoadDeviceInformation(CIPEDSFile edsFile)
        {
            // Without an EDS or its device section, the previous identity values stay as they
            // were.
            if (edsFile.HasEDSFile && edsFile.Device != null)
            {
                // The EDS product type feeds DeviceType, and its vendor code feeds VendorID.
                _deviceInformation.DeviceType = edsFile.Device.ProductType;
                _deviceInformation.MajorRevision = edsFile.Device.MajorRevision;
                _deviceInformation.MinorRevision = edsFile.Device.MinorRevision;
                _deviceInformation.ProductCode = edsFile.Device.ProductCode;
                _deviceInformation.ProductName = edsFile.Device.ProductName;
                _deviceInformation.VendorID = edsFile.Device.VendorCode;
                _deviceInformation.VendorName = edsFile.Device.VendorName;
            }
        }

        /// <summary>
        /// Identity values shown and edited in the view: LoadDeviceInformation copies them from an
        /// EDS, and SaveData writes them to parameter 2.
        /// </summary>
        private DeviceInformation _deviceInformation;
        private KeyValuePair<string, string> _selectedModule;
        private List<KeyValuePair<string, string>> _moduleList;
        /// <summary>
        /// Maps each additional-file key to its loaded EDS, including files whose EDS is absent.
        /// </summary>
        private List<KeyValuePair<string, CIPEDSFile>> _moduleEDSFileList;
        private LocalModuleMapping _mapping = null;
        private LocalAdapterModel _adapterModel = null;
        private bool _xModuleSelectionEnabled;
        private IConnector _con;
    }
}
