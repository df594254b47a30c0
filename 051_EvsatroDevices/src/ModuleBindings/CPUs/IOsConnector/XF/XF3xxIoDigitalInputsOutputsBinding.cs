using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF.Matches;
using Evsatro.Devices.ModuleBindings.Enums;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF
{
  /// <summary>
  /// Binding for Digital Inputs and Outputs device.
  /// </summary>
  [DeviceMatch(typeof(XF3xxDeviceMatchBase))]
  public class XF3xxIoDigitalInputsOutputsBinding : IDeviceBinding
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="XF3xxIoDigitalInputsOutputsBinding"/> class.
    /// </summary>
    public XF3xxIoDigitalInputsOutputsBinding()
    {
    }

    /// <summary>
    /// Gets or sets a value indicating input filter time constant.
    /// </summary>
    [ParameterBind(2147483649)]
    public int InputFilterTimeConstant { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483650)]
    public EnabledDisabledEnum InputFilterI00 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483651)]
    public EnabledDisabledEnum InputFilterI01 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483652)]
    public EnabledDisabledEnum InputFilterI02 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483653)]
    public EnabledDisabledEnum InputFilterI03 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483654)]
    public EnabledDisabledEnum InputFilterI04 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483655)]
    public EnabledDisabledEnum InputFilterI05 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483656)]
    public EnabledDisabledEnum InputFilterI06 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483657)]
    public EnabledDisabledEnum InputFilterI07 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483658)]
    public EnabledDisabledEnum InputFilterI08 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483659)]
    public EnabledDisabledEnum InputFilterI09 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483660)]
    public EnabledDisabledEnum InputFilterI10 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483661)]
    public EnabledDisabledEnum InputFilterI11 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483662)]
    public EnabledDisabledEnum InputFilterI12 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483663)]
    public EnabledDisabledEnum InputFilterI13 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483664)]
    public EnabledDisabledEnum InputFilterI14 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147483665)]
    public EnabledDisabledEnum InputFilterI15 { get; set; }

    /// <summary>
    /// Gets the meta object.
    /// </summary>
    public IMetaObject MetaObject { get; private set; }

    /// <inheritdoc />
    public void SetDeviceBinding(IMetaObject metaObject)
    {
      // Only input settings are bound here. The time constant takes the first ID, 2147483649, and
      // each per-input filter follows it: I(n) = 2147483650 + n, so I15 = 2147483665. This class
      // puts no range on the time constant. The match is the base class, so every device that
      // Cpu.IsDevice accepts gets this binding.
      this.MetaObject = metaObject;
    }
  }
}
