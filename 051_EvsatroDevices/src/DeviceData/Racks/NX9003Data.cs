namespace Evsatro.Devices.DeviceData.Racks
{
  #region Namespaces.

  using System;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.DeviceObject;
  using Evsatro.Resources;
  using Evsatro.Devices.DeviceData.DevicesBase;
  #endregion

  /// <summary>
  /// Rack data that differs from the other rack classes only in the 24 passed to the base and in
  /// its rack type. The parameterless constructor passes nothing, leaving whatever the base sets.
  /// </summary>
  [Serializable]
  public class NX9003Data : RackDataBase
  {
    #region Constructor(s).

    /// <summary>
    /// Initializes a new instance of the <see cref="NX9003Data" /> class.
    /// </summary>
      public NX9003Data()
      {
      }

    /// <summary>
    /// Initializes a new instance of the <see cref="NX9003Data" /> class.
    /// </summary>
    /// <param name="uniqueId">Unique identifier of the device.</param>
    /// <param name="configuration">PLC configuration.</param>
    public NX9003Data(Guid uniqueId, Configuration configuration)
      : base(uniqueId, configuration, 24)
    {
    }
    #endregion

    /// <summary>
    /// Gets the NX9003 Meta Object.
    /// </summary>
    /// <value>The meta of the NX9003 device.</value>
    /// <example>Use this meta object in order to reference it in AddDevice and CreateDevice methods.</example>
    public override IMetaObject MetaObject
    {
      get
      {
                // Always null, so this rack offers no meta object for AddDevice or CreateDevice.
                return null;
        }
    }

    public override string ConnectorCoverName
    {
      // Shares the NX9102 cover and NX9100 end strings with the other racks here.
      get { return Strings.NX9102; }
    }

    public override string ConnectorCoverDescription
    {
      get { return Strings.NX9102_Description; }
    }

    public override string LeftRightSideRackEndsName
    {
      get { return Strings.NX9100; }
    }

    public override string LeftRightSideRackEndsDescription
    {
      get { return Strings.NX9100_Description; }
    }

    /// <summary>
    /// Gets the rack type.
    /// </summary>
    /// <value>Rack type.</value>
    public override string RackType
    {
      get
      {
        // Returned as the rack type key for this rack.
        return "9003";
        }
    }
  }
}
