/*
 * Backs the local adapter settings view: seven identity values with change notification, edit
 * flags, and checks across the child modules. LoadData stores the connector and reads the
 * configuration version. It then loads the chassis and communication module EDS descriptions and
 * copies the chassis identity into the model. Finally it overrides that identity with the values
 * stored in parameter 2, if present. SaveData writes the identity back into parameter 2 and lets
 * the communication module write its connections. GetErrors builds a model for each child
 * connector and reports configuration version mismatches and assemblies whose summed input or
 * output sizes exceed fixed limits.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;

using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorCIP;
using _3S.ElreVia.DeviceEditorCIP.Parameters;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;

#endregion

namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
    /// <summary>Data Model for CIP Settings.</summary>
    public class LocalAdapterModel : AbstractViewModel
    {
        /// <summary>
        /// Backing store for the seven identity properties; LoadData writes stored values into it
        /// directly, skipping change notification.
        /// </summary>
        private DeviceInformation _deviceInformation;
        /// <summary>
        /// Created once by LoadEDSData and kept for later loads, so their EDS descriptions come
        /// from the first connector passed in.
        /// </summary>
        private Chassis _chassis;
        private CommunicationModule _communicationModule;
        /// <summary>
        /// Edit flags set by LoadData from the access right of parameter 2; their setters raise no
        /// change notification.
        /// </summary>
        private bool _xVendorNameReadOnly;
        private bool _xVendorIDEnabled;
        private bool _xDeviceTypeEnabled;
        private bool _xProductNameReadOnly;
        private bool _xProductCodeEnabled;
        private bool _xMajorRevisionEnabled;
        private bool _xMinorRevisionEnabled;
        /// <summary>
        /// Connector from the last LoadData or LoadEDSData call; GetModules and GetErrors read
        /// children and the device GUID from it, so both return empty lists until one of those has
        /// run.
        /// </summary>
        private IConnector _con;

        public Chassis Chassis { get { return _chassis; } }

        public CommunicationModule CommunicationModule { get { return _communicationModule; } }

        /// <summary>Gets or sets the vendor name.</summary>
        /// <value>The vendor name.</value>
        public string VendorName
        {
            get { return _deviceInformation.VendorName; }
            set
            {
                // Identity setters raise NotifyPropertyChanged only when the value actually
                // differs, so assigning the same value again is silent.
                if (_deviceInformation.VendorName != value)
                {
                    _deviceInformation.VendorName = value;
                    NotifyPropertyChanged("VendorName");
                }
            }
        }
        /// <summary>Gets or sets the vendor ID.</summary>
        /// <value>The vendor ID.</value>
        public ushort VendorID
        {
            get { return _deviceInformation.VendorID; }
            set
            {
                if (_deviceInformation.VendorID != value)
                {
                    _deviceInformation.VendorID = value;
                    NotifyPropertyChanged("VendorID");
                }
            }
        }
        /// <summary>Gets or sets the device type.</summary>
        /// <value>The device type.</value>
        public ushort DeviceType
        {
            get { return _deviceInformation.DeviceType; }
            set
            {
                if (_deviceInformation.DeviceType != value)
                {
                    _deviceInformation.DeviceType = value;
                    NotifyPropertyChanged("DeviceType");
                }
            }
        }
        /// <summary>Gets or sets the product code.</summary>
        /// <value>The product code.</value>
        public ushort ProductCode
        {
            get { return _deviceInformation.ProductCode; }
            set
            {
                if (_deviceInformation.ProductCode != value)
                {
                    _deviceInformation.ProductCode = value;
                    NotifyPropertyChanged("ProductCode");
                }
            }
        }
        /// <summary>Gets or sets the name of the product.</summary>
        /// <value>The name of the product.</value>
        public string ProductName
        {
            get { return _deviceInformation.ProductName; }
            set
            {
                if (_deviceInformation.ProductName != value)
                {
                    _deviceInformation.ProductName = value;
                    NotifyPropertyChanged("ProductName");
                }
            }
        }
        /// <summary>Gets or sets the major revision.</summary>
        /// <value>The major revision.</value>
        public ushort MajorRevision
        {
            get { return _deviceInformation.MajorRevision; }
            set
            {
                if (_deviceInformation.MajorRevision != value)
                {
                    _deviceInformation.MajorRevision = value;
                    NotifyPropertyChanged("MajorRevision");
                }
            }
        }
        /// <summary>Gets or sets the minor revision.</summary>
        /// <value>The minor revision.</value>
        public ushort MinorRevision
        {
            get { return _deviceInformation.MinorRevision; }
            set
            {
                if (_deviceInformation.MinorRevision != value)
                {
                    _deviceInformation.MinorRevision = value;
                    NotifyPropertyChanged("MinorRevision");
                }
            }
        }

        /// <summary>Determines if the vendor name is readonly.</summary>
        /// <value>True if vendor name is readonly, otherwise false.</value>
        public bool VendorNameReadOnly
        {
            get { return _xVendorNameReadOnly; }
            set { if (_xVendorNameReadOnly != value) { _xVendorNameReadOnly = value; } }
        }
        /// <summary>Determines if the vendor ID is enabled.</summary>
        /// <value>True if vendor ID is enabled, otherwise false.</value>
        public bool VendorIDEnabled
        {
            get { return _xVendorIDEnabled; }
            set { if (_xVendorIDEnabled != value) { _xVendorIDEnabled = value; } }
        }
        /// <summary>Determines if device type is enabled.</summary>
        /// <value>True if device type is enabled, otherwise false.</value>
        public bool DeviceTypeEnabled
        {
            get { return _xDeviceTypeEnabled; }
            set { if (_xDeviceTypeEnabled != value) { _xDeviceTypeEnabled = value; } }
        }
        /// <summary>Determines if product code is enabled.</summary>
        /// <value>True if product code is enabled, otherwise false.</value>
        public bool ProductCodeEnabled
        {
            get { return _xProductCodeEnabled; }
            set { if (_xProductCodeEnabled != value) { _xProductCodeEnabled = value; } }
        }
        /// <summary>Determines if product name is readonly.</summary>
        /// <value>True if product name is readonly, otherwise false.</value>
        public bool ProductNameReadOnly
        {
            get { return _xProductNameReadOnly; }
            set { if (_xProductNameReadOnly != value) { _xProductNameReadOnly = value; } }
        }
        /// <summary>Determines if major revision is enabled.</summary>
        /// <value>True if major revision is enabled, otherwise false.</value>
        public bool MajorRevisionEnabled
        {
            get { return _xMajorRevisionEnabled; }
            set { if (_xMajorRevisionEnabled != value) { _xMajorRevisionEnabled = value; } }
        }
        /// <summary>Determines if minor revision is enabled.</summary>
        /// <value>True if minor revision is enabled, otherwise false.</value>
        public bool MinorRevisionEnabled
        {
            get { return _xMinorRevisionEnabled; }
            set { if (_xMinorRevisionEnabled != value) { _xMinorRevisionEnabled = value; } }
        }

		/// <summary>Gets the config version.</summary>
		/// <value>The config version.</value>
		public Version ConfigVersion { get; private set; }
		
        /// <summary>Loads from data stored in project.</summary>
        /// <param name="con">Device Parameters.</param>
        public override void LoadData(IConnector con)
        {
            // Stored first because GetModules and GetErrors use it later.
            _con = con;
			// GetErrors compares this version with each child module's version.
			ConfigVersion = ENIPConfigVersionManager.GetConfigVersion(con.GetDeviceObject());
			// EDS identity is applied first so that the values stored in the project, read next,
			// take precedence.
			LoadEDSData(con);
            CIPParameterSet current = new CIPParameterSet(con.HostParameterSet as IParameterSet2);
            // Parameter 2 holds the stored identity struct; when it is absent the EDS values stay
            // and the edit flags keep their current values.
            StructParameter params3 = current.ReadStruct(2L);
            // Read and try to assign stored identity object values
            if (params3.Exists)
            {
                // These assignments bypass the property setters, so no change notification is
                // raised; DeviceType is not read here and keeps its EDS value.
                _deviceInformation.VendorName = (string)params3.ReadString("VendorName");
                _deviceInformation.VendorID = params3.ReadNumber<ushort>("VendorID");
                _deviceInformation.ProductName = (string)params3.ReadString("ProductName");
                _deviceInformation.ProductCode = params3.ReadNumber<ushort>("ProductCode");
                _deviceInformation.MajorRevision = params3.ReadNumber<ushort>("MajorRevision");
                _deviceInformation.MinorRevision = params3.ReadNumber<ushort>("MinorRevision");
                // The access right of parameter 2 as a whole decides whether the identity can be
                // edited.
                AccessRight right = con.HostParameterSet.GetParameter(2L).GetAccessRight(false);
                bool enabled;
                if (right == AccessRight.ReadOnly)
                {
                    VendorNameReadOnly = ProductNameReadOnly = true;
                    // Chained assignments evaluate right to left, so all four numeric fields get
                    // the same enable state, here false.
                    MajorRevisionEnabled = enabled = MinorRevisionEnabled = false;
                    VendorIDEnabled = ProductCodeEnabled = enabled;
                    return;
                }
                // Any access right other than ReadOnly makes the names editable and the numeric
                // fields enabled.
                VendorNameReadOnly = ProductNameReadOnly = false;
                MajorRevisionEnabled = enabled = MinorRevisionEnabled = true;
                VendorIDEnabled = ProductCodeEnabled = enabled;
            }
        }

		/// <summary>
		/// Returns an empty list before _con is set; otherwise each child that is a connector gets
		/// its own LocalModuleModel, constructed with this model and loaded from that connector.
		/// </summary>
		public List<LocalModuleModel> GetModules()
		{
            List<LocalModuleModel> modules = new List<LocalModuleModel>();
			if (_con != null)
			{
				modules = new List<LocalModuleModel>();
				// _con is cast to IIoProvider to reach its children; children that are not
				// connectors are not added.
				foreach (IIoProvider child in ((IIoProvider)_con).Children)
				{
					LocalModuleModel module = new LocalModuleModel(this);
					if (child is IConnector)
					{
						module.LoadData(child as IConnector);
						modules.Add(module);
					}
				}
			}
			return modules;
		}

        /// <summary>Saves to data stored in project.</summary>
        /// <param name="con">Device Parameters.</param>
        public override void SaveData(IConnector con)
        {
            CIPParameterSet dm = new CIPParameterSet(con.HostParameterSet as IParameterSet2);
            StructParameter parameter = dm.ReadStruct(2L);
            // DeviceType is not saved; LoadEDSData sets it from the chassis EDS on every load.
            parameter.Write("VendorName", _deviceInformation.VendorName);
            parameter.Write("VendorID", _deviceInformation.VendorID);
            parameter.Write("ProductName", _deviceInformation.ProductName);
            parameter.Write("ProductCode", _deviceInformation.ProductCode);
            parameter.Write("MajorRevision", _deviceInformation.MajorRevision);
            parameter.Write("MinorRevision", _deviceInformation.MinorRevision);
			// Connections are saved after the identity, and only once LoadEDSData has created the
			// communication module.
			if (_communicationModule != null)
			{
				_communicationModule.SaveData(con);
			}
        }

        /// <summary>
        /// Creates the chassis and communication module only on the first call; later calls reuse
        /// them and only refresh the identity from the chassis EDS.
        /// </summary>
        public void LoadEDSData(IConnector con)
        {
            _con = con as IConnector;

            if (_chassis == null)
            { 
                _chassis = new Chassis(con);
            }
            if (_communicationModule == null)
            {
                _communicationModule = new CommunicationModule(con);
            }

            if (_communicationModule.EDSFile.HasEDSFile)
            {
                _communicationModule.LoadData(con);
            }
            // Identity from the chassis EDS goes through the public setters, so bindings are
            // notified of each changed value; VendorCode feeds VendorID and ProductType feeds
            // DeviceType.
            if (_chassis.EDSFile.HasEDSFile)
            {
                DeviceType = _chassis.EDSFile.Device.ProductType;
                MajorRevision = _chassis.EDSFile.Device.MajorRevision;
                MinorRevision = _chassis.EDSFile.Device.MinorRevision;
                ProductCode = _chassis.EDSFile.Device.ProductCode;
                ProductName = _chassis.EDSFile.Device.ProductName;
                VendorID = _chassis.EDSFile.Device.VendorCode;
                VendorName = _chassis.EDSFile.Device.VendorName;
            }
        }

        /// <summary>Determines whether the identity data differs from the data stored in the specified connector.</summary>
        /// <param name="con">Device Parameters.</param>
        /// <returns><c>true</c> if the data changed; otherwise, <c>false</c>.</returns>
        private bool DataChanged(IConnector con)
        {
            bool changed = false;
            CIPParameterSet current = new CIPParameterSet(con.HostParameterSet as IParameterSet2);
            StructParameter params3 = current.ReadStruct(2L);
            // Without a stored struct the data counts as unchanged.
            if (params3.Exists)
            {
                // A difference in any of the six stored fields counts as a change; DeviceType is
                // not compared.
                if (!VendorName.Equals((string)params3.ReadString("VendorName")) || (VendorID != (ushort)params3.ReadNumber<ushort>("VendorID")) || !ProductName.Equals((string)params3.ReadString("ProductName")) || 
                    (ProductCode != params3.ReadNumber<ushort>("ProductCode")) || (MajorRevision != params3.ReadNumber<ushort>("MajorRevision")) || (MinorRevision != params3.ReadNumber<ushort>("MinorRevision")))
                {
                    changed = true;
                }
            }
            return changed;
        }

        public List<IMessage> GetErrors()
        {
            // Sizes are summed per assembly ID across all child modules, so several modules
            // sharing one assembly can exceed a limit that none exceeds alone.
            List<LocalModuleModel> modules = GetModules();
            Dictionary<uint, uint> inputs = new Dictionary<uint, uint>();
            Dictionary<uint, uint> outputs = new Dictionary<uint, uint>();
            List<IMessage> messages = new List<IMessage>();
            // The null-conditional chain falls back to Guid.Empty when there is no connector,
            // device object or meta object; size errors are reported against this adapter GUID.
            Guid devGuid = (_con?.GetDeviceObject()?.MetaObject?.ObjectGuid ?? null) ?? Guid.Empty;
            foreach (LocalModuleModel module in modules)
            {
                Guid moduleGuid = (module.Connector?.GetDeviceObject()?.MetaObject?.ObjectGuid ?? null) ?? Guid.Empty;
                // A version mismatch is reported against the child module's GUID, not the
                // adapter's.
                if (ConfigVersion != module.ConfigVersion)
                {
                    messages.Add(new ENIPMessage(moduleGuid, Strings.CompileErrorConfigurationVersionMismatch, Severity.Error));
                }
                uint assemID = 0;
                // GetIoSize returns the size and, through assemID, the assembly it belongs to; a
                // size of 0 adds no entry.
                uint uiSize = module.GetIoSize(ChannelType.Input, out assemID);
                if (uiSize > 0)
                {
                    // ContainsKey is checked first because += on a missing key would throw
                    // KeyNotFoundException.
                    if (inputs.ContainsKey(assemID))
                    {
                        inputs[assemID] += uiSize;
                    }
                    else
                    {
                        inputs[assemID] = uiSize;
                    }
                }
                uiSize = module.GetIoSize(ChannelType.Output, out assemID);
                if (uiSize > 0)
                {
                    if (outputs.ContainsKey(assemID))
                    {
                        outputs[assemID] += uiSize;
                    }
                    else
                    {
                        outputs[assemID] = uiSize;
                    }
                }
            }
            foreach(KeyValuePair<uint,uint> assembly in inputs)
            {
                // The input limit is 505 (508 minus 3); e.g. two modules with 300 each on assembly
                // 100 total 600 and produce the message naming assembly 100.
                if(assembly.Value > 508-3)
                {
                    // Key 0 selects the message variant without an assembly ID.
                    if (assembly.Key == 0)
                    {
                        messages.Add(new ENIPMessage(devGuid, string.Format(Strings.CompileErrorMaxInputChannelsReached, assembly.Value, 508-3), Severity.Error));
                    }
                    else
                    {
                        messages.Add(new ENIPMessage(devGuid, string.Format(Strings.CompileErrorMaxInputChannelsReachedWithAssemID, assembly.Key, assembly.Value, 508 - 3), Severity.Error));
                    }
                }
            }
            foreach (KeyValuePair<uint, uint> assembly in outputs)
            {
                // The output limit is 509; a total of exactly 509 still passes, and 510 fails.
                if (assembly.Value > 509)
                {
                    if (assembly.Key == 0)
                    {
                        messages.Add(new ENIPMessage(devGuid, string.Format(Strings.CompileErrorMaxOutputChannelsReached, assembly.Value, 509), Severity.Error));
                    }
                    else
                    {
                        messages.Add(new ENIPMessage(devGuid, string.Format(Strings.CompileErrorMaxOutputChannelsReachedWithAssemID, assembly.Key, assembly.Value, 509), Severity.Error));
                    }
                }
            }
            // Version messages from the module loop come first, then all input errors, then all
            // output errors.
            return messages;
        }
    }
}
