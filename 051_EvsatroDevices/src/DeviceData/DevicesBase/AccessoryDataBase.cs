namespace Evsatro.Devices.DeviceData.DevicesBase
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.CodeDom;
  using System.Xml.Serialization;

  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.DeviceObject;
  using Evsatro.Utilities.IecVar;
  using Evsatro.Devices.Configurations.Helpers;

  /// <summary>
  /// Entity data for Nexto accessories.
  /// </summary>
  [Serializable]
  public abstract class AccessoryDataBase : DeviceDataBase
  {
    #region Constructors

    /// <summary>
    /// Instantiates a new instance of <see cref="AccessoryDataBase"/>.
    /// </summary>
    protected AccessoryDataBase()
    {
    }

    /// <summary>
    /// Instantiates a new instance of the <see cref="AccessoryDataBase"/> based on
    /// instance <paramref name="uniqueId"/> and <paramref name="configuration"/>.
    /// </summary>
    /// <param name="uniqueId">Instance unique identifier.</param>
    /// <param name="configuration">Configuration.</param>
    protected AccessoryDataBase(Guid uniqueId, Configuration configuration)
      : base(uniqueId, configuration)
    {
    }

    #endregion

    #region DeviceDataBase Members

    /// <summary>
    /// Gets or sets the address and size for diagnostic information. For 
    /// accessories the address starts at zero and setting it has no effect.
    /// </summary>
    [XmlIgnore]
    public override IecVariableRange DiagInfo
    {
      get 
      { 
        // The size comes from DiagInfoSize, which is 0 here unless a derived class overrides it;
        // the start is always 0.
        return DeviceHelper.MakeDiagAddress(0, DiagInfoSize);
      }

      // The value is ignored, so assigning a diag address never moves an accessory.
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
      // A new empty list on each call; accessories contribute no IO mapping parameters.
      return (new List<IParameter>()).AsReadOnly();
    }
    #endregion
  }
}
