namespace Evsatro.Devices.DeviceData.DevicesBase
{
  using System;
  using System.CodeDom;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Xml.Serialization;

  using _3S.ElreVia.DeviceObject;
  using Evsatro.Utilities.IecVar;
  using Evsatro.Devices.Configurations.Helpers;

  /// <summary>
  /// Entity data for cable devices.
  /// </summary>
  [Serializable]
  public abstract class CableDataBase : DeviceDataBase
  {
    #region Members

    /// <summary>
    /// Each end keeps a cached device and its GUID; only the GUID and port are serialized, as
    /// From/To and FromPort/ToPort, and the device is resolved lazily.
    /// </summary>
    private DeviceDataBase _fromDevice;
    private byte _fromDevicePort;
    private Guid _fromDeviceGuid;

    private DeviceDataBase _toDevice;
    private byte _toDevicePort;
    private Guid _toDeviceGuid;

    #endregion

    #region Constructors

    /// <summary>
    /// Instantiates a new instance of <see cref="CableDataBase"/>.
    /// </summary>
    protected CableDataBase()
    {
    }

    /// <summary>
    /// Instantiates a new instance of the <see cref="CableDataBase"/> based on
    /// instance <paramref name="uniqueId"/> and <paramref name="configuration"/>.
    /// </summary>
    /// <param name="uniqueId">Instance unique identifier.</param>
    /// <param name="configuration">Configuration.</param>
    protected CableDataBase(Guid uniqueId, Configuration configuration)
      : base(uniqueId, configuration)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the device data from where this cable originates.
    /// </summary>
    [XmlIgnore]
    public DeviceDataBase FromDevice
    {
      get
      {
        // Resolves only when nothing is cached, a GUID is set and a configuration is attached;
        // otherwise null is returned. A lookup that returns null is tried again on the next get.
        if (_fromDevice == null && !_fromDeviceGuid.Equals(Guid.Empty) &&
          Configuration != null)
        {
          _fromDevice = Configuration.GetDevice(_fromDeviceGuid);
        }

        return _fromDevice;
      }

      internal set
      {
        _fromDevice = value;
        // The GUID is kept in step with the device so serialization records the new end; null
        // clears both.
        _fromDeviceGuid = (value == null) ? Guid.Empty : value.UniqueId;
      }
    }

    /// <summary>
    /// Gets or sets the device data to where this cable ends.
    /// </summary>
    [XmlIgnore]
    public DeviceDataBase ToDevice
    {
      get
      {
        if (_toDevice == null && !_toDeviceGuid.Equals(Guid.Empty) && 
          Configuration != null)
        {
          // The same lazy lookup as FromDevice, with the same conditions.
          _toDevice = Configuration.GetDevice(_toDeviceGuid);
        }

        return _toDevice;
      }

      internal set
      {
        _toDevice = value;
        _toDeviceGuid = (value == null) ? Guid.Empty : value.UniqueId;
      }
    }
    
    /// <summary>
    /// Gets or sets the GUID of the device from where this cable originates.
    /// </summary>
    [XmlElement("From")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Guid FromDeviceGuid
    {
      get
      {
        return _fromDeviceGuid;
      }

      set
      {
        _fromDeviceGuid = value;
        // Drops the cached device so the next get resolves the new GUID, as happens after XML
        // deserialization.
        _fromDevice = null;
      }
    }

    /// <summary>
    /// Gets or sets the GUID of the device at where thi cable ends. 
    /// </summary>
    [XmlElement("To")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Guid ToDeviceGuid
    {
      get
      {
        return _toDeviceGuid;
      }

      set
      {
        _toDeviceGuid = value;
        // Drops the cached device so ToDevice resolves the new GUID on its next get.
        _toDevice = null;
      }
    }

    /// <summary>
    /// Gets or sets the device port where the cable starts.
    /// </summary>
    [XmlElement("FromPort")]
    public byte FromDevicePort
    {
      get
      {
        return _fromDevicePort;
      }

      set
      {
        _fromDevicePort = value;
      }
    }

    /// <summary>
    /// Gets or sets the device port where the cable ends.
    /// </summary>
    [XmlElement("ToPort")]
    public byte ToDevicePort
    {
      get
      {
        return _toDevicePort;
      }

      set
      {
        _toDevicePort = value;
      }
    }
    #endregion

    #region DeviceDataBase Members

    /// <summary>
    /// Gets or sets the address and size for diagnostic information. For cable
    /// device this is not supported and hence this Property will return always
    /// an empty diagnostic address.
    /// </summary>
    [XmlIgnore]
    public override IecVariableRange DiagInfo
    {
      get
      {
        // Always an empty range at address 0 with size 0; the setter below ignores the value.
        return DeviceHelper.MakeDiagAddress(0, 0);
      }
      
      set
      {
      }
    }

    /// <summary>
    /// Gets the size of the diagnostic information.
    /// </summary>
    [XmlIgnore]
    public override int DiagInfoSize
    {
      get { return 0; }
    }

    /// <summary>
    /// Gets IO mapping parameters.
    /// </summary>
    /// <returns>Collection of parameters for IO mapping.</returns>
    public override ReadOnlyCollection<IParameter> GetIOMappingParameters()
    {
      // A new empty list on each call; cables contribute no IO mapping parameters.
      return (new List<IParameter>()).AsReadOnly();
    }

    #endregion
  }
}
