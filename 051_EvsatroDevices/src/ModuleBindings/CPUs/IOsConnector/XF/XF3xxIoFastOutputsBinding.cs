using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF.Matches;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF
{
  /// <summary>
  /// Binding for Fast Outputs device.
  /// </summary>
  [DeviceMatch(typeof(XF3xxDeviceMatchBase))]
  public class XF3xxIoFastOutputsBinding : IDeviceBinding
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="XF3xxIoFastOutputsBinding"/> class.
    /// </summary>
    public XF3xxIoFastOutputsBinding()
    {
    }

    /// <summary>
    /// Gets or sets a value indicating fast output configuration.
    /// </summary>
    [ParameterBind(2147484417)]
    public FastOutputConfiguration FO00Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating fast output configuration.
    /// </summary>
    [ParameterBind(2147484418)]
    public FastOutputConfiguration FO01Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating fast output configuration.
    /// </summary>
    [ParameterBind(2147484419)]
    public FastOutputConfiguration FO02Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating fast output configuration.
    /// </summary>
    [ParameterBind(2147484420)]
    public FastOutputConfiguration FO03Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating fast output configuration.
    /// </summary>
    [ParameterBind(2147484421)]
    public FastOutputConfiguration FO04Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating fast output configuration.
    /// </summary>
    [ParameterBind(2147484422)]
    public FastOutputConfiguration FO05Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating fast output configuration.
    /// </summary>
    [ParameterBind(2147484423)]
    public FastOutputConfiguration FO06Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating fast output configuration.
    /// </summary>
    [ParameterBind(2147484424)]
    public FastOutputConfiguration FO07Configuration { get; set; }

    /// <summary>
    /// Gets the meta object.
    /// </summary>
    public IMetaObject MetaObject { get; private set; }

    /// <inheritdoc />
    public void SetDeviceBinding(IMetaObject metaObject)
    {
      // The IDs for FO00 to FO07 are consecutive, 2147484417 to 2147484424, one per output. The
      // match is the base class, so every device that Cpu.IsDevice accepts gets this binding.
      this.MetaObject = metaObject;
    }
  }
}
