namespace Evsatro.Devices.DeviceData.Accessories
{
  using System;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.DeviceObject;
  using Evsatro.Devices.DeviceData.DevicesBase;

  /// <summary>
  /// Accessory data whose only member of its own is MetaObject. That always returns null, so this
  /// accessory offers no meta object for AddDevice or CreateDevice.
  /// </summary>
  [Serializable]
  public class PX2612Data : AccessoryDataBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PX2612Data" /> class.
    /// </summary>
    public PX2612Data()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PX2612Data" /> class.
    /// </summary>
    /// <param name="uniqueId">Unique identifier of the device.</param>
    /// <param name="configuration">PLC configuration.</param>
    public PX2612Data(Guid uniqueId, Configuration configuration)
      : base(uniqueId, configuration)
    {
    }

    /// <summary>
    /// Gets the PX2612 meta object.
    /// </summary>
    /// <value>The meta of the PX2612 device.</value>
    /// <example>Use this meta object in order to reference it in AddDevice and CreateDevice methods.</example>
    public override IMetaObject MetaObject
    {
      get
      {
                return null;
        }
    }
  }
}
