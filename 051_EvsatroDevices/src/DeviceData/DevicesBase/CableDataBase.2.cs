namespace Evsatro.Devices.DeviceData.DevicesBase
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using _3S.ElreVia.Core.SystemInstances;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.Core.Objects;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.EnumCollections;
    using System.Drawing.Design;

    using Configuration = Evsatro.Devices.DeviceData.Configuration;
    using Languages = Evsatro.Languages;
    using Properties = Evsatro.Devices.DeviceData.Properties;
    using Utilities = Evsatro.Utilities;
    using IecVar = Evsatro.Utilities.IecVar;
    using System.Diagnostics.CodeAnalysis;
    using Evsatro.Devices.DeviceData.TaskConfigurations;
    using Evsatro.Annotations;
    using Nevron.PropertyGrid.Editors;
    using Evsatro.Configuration.PropertyGrid.TypeEditors.Editors;
    using Evsatro.Configuration.PropertyGrid.Converters;
    using Evsatro.Configuration.PropertyGrid.TypeEditors.StaticValuesProviders;
    using Evsatro.Configuration.PropertyGrid.PropertiesAttributes;

    /// <summary>
    /// Offers the base functionallity for a cable object.
    /// </summary>
    [Serializable]
    public abstract class CableDataBase : DeviceDataBase
    {
        #region Fields
        /// <summary>
        /// Each device reference is a cache resolved lazily from its Guid field; the Guid is what
        /// gets serialized.
        /// </summary>
        private DeviceDataBase _fromDevice;
        private byte _fromDevicePort;
        private Guid _fromDeviceGuid;
        private DeviceDataBase _toDevice;
        private byte _toDevicePort;
        private Guid _toDeviceGuid;
        #endregion

        #region Ctor
        /// <summary>
        /// Used by XML deserialization, which sets the Guids before the configuration can resolve
        /// the devices.
        /// </summary>
        protected CableDataBase()
        {
        }

        protected CableDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
        #endregion

        #region Properties

        #region "From" related members

        /// <summary>
        /// Gets the "From" device.
        /// </summary>
        /// <value>The "From" device.</value>
        [XmlIgnore]
        public DeviceDataBase FromDevice
        {
            get
            {
                // A null cache retries resolution on every get until both a non-empty Guid and a
                // configuration exist.
                if (_fromDevice == null)
                {
                    if (!_fromDeviceGuid.Equals(Guid.Empty) && this.Configuration != null)
                    {
                        _fromDevice = this.Configuration.GetDevice(_fromDeviceGuid);
                    }
                }
                return _fromDevice;
            }
            internal set
            {
                // The setter keeps the Guid in step with the reference, and null clears both.
                _fromDevice = value;
                _fromDeviceGuid = value == null ? Guid.Empty : value.UniqueId;
            }
        }

        /// <summary>
        /// Gets the "To" device.
        /// </summary>
        /// <value>The "To" device.</value>
        [XmlIgnore]
        public DeviceDataBase ToDevice
        {
            get
            {
                // A null cache retries resolution on every get, just as for the "From" device.
                if (_toDevice == null)
                {
                    if (!_toDeviceGuid.Equals(Guid.Empty) && this.Configuration != null)
                    {
                        _toDevice = this.Configuration.GetDevice(_toDeviceGuid);
                    }
                }
                return _toDevice;
            }
            internal set
            {
                // The setter keeps the Guid in step with the reference, and null clears both.
                _toDevice = value;
                _toDeviceGuid = value == null ? Guid.Empty : value.UniqueId;
            }
        }

        /// <summary>
        /// Gets or sets the unique id of the "From" device.
        /// </summary>
        [XmlElement("From")] 
        [Browsable(false)] 
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Guid FromDeviceGuid
        {
            get { return _fromDeviceGuid; }
            set
            {
                // Changing the Guid drops the cached device so that the next get resolves the new
                // one.
                _fromDeviceGuid = value;
                _fromDevice = null; //Reset cached reference.
            }
        }

        /// <summary>
        /// Gets or sets the unique id of the "To" device.
        /// </summary>
        [XmlElement("To")] 
        [Browsable(false)] 
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Guid ToDeviceGuid
        {
            get { return _toDeviceGuid; }
            set
            {
                // Changing the Guid drops the cached device so that the next get resolves the new
                // one.
                _toDeviceGuid = value;
                _toDevice = null; //Reset cached reference.
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the "From" device port.
        /// </summary>
        /// <value>The "From" device port.</value>
        [XmlElement("FromPort")]
        public byte FromDevicePort
        {
            get { return _fromDevicePort; }
            set { _fromDevicePort = value; }
        }

        /// <summary>
        /// Gets or sets the "To" device port.
        /// </summary>
        /// <value>The "To" device port.</value>
        [XmlElement("ToPort")]
        public byte ToDevicePort
        {
            get { return _toDevicePort; }
            set { _toDevicePort = value; }
        }

        /// <summary>
        /// Gets the diag info.
        /// </summary>
        [XmlIgnore]
        public override IecVar.IecVariableRange DiagInfo
        {
            // Cables take no diagnostics space; the setter ignores its value.
            get { return DeviceHelper.MakeDiagAddress(0, 0); }
            set { }
        }

        /// <summary>
        /// Gets the diag info size.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get { return 0; }
        }
        #endregion

        #region MemoryMapping methodes

        /// <summary>
        /// Gets the IO mapping parameters.
        /// </summary>
        /// <returns>The available IOMapping parameters.</returns>
        public override ReadOnlyCollection<IParameter> GetIOMappingParameters()
        {
            // Cables expose no IO mapping parameters; a new empty list is returned on each call.
            return new List<IParameter>().AsReadOnly();
        }
        #endregion
    }
}
