using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF.Matches;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF
{
  /// <summary>
  /// Binding for Analog Outputs device.
  /// </summary>
  [DeviceMatch(typeof(XF3xxIoAnalogOutputsDeviceMatch))]
  public class XF3xxIoAnalogOutputsBinding : IDeviceBinding
  {
    /// <summary>
    /// Number of analog output channels.
    /// </summary>
    public const int ChannelsCount = 2;

    /// <summary>
    /// Gets or sets a value indicating output type.
    /// </summary>
    [ParameterBind(2147484929)]
    public OutputTypeEnumNextoXpress OutputTypeAO00 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating output type.
    /// </summary>
    [ParameterBind(2147484930)]
    public OutputTypeEnumNextoXpress OutputTypeAO01 { get; set; }

    /// <summary>
    /// Gets the meta object.
    /// </summary>
    public IMetaObject MetaObject { get; private set; }

    /// <inheritdoc />
    public void SetDeviceBinding(IMetaObject metaObject)
    {
      // ChannelsCount (2) matches AO00 and AO01, whose IDs are consecutive. MetaObject is null
      // until this method runs, and each call replaces it.
      this.MetaObject = metaObject;
    }
  }
}
