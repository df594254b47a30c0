using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF.Matches;
using Evsatro.Devices.ModuleBindings.Enums;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF
{
  /// <summary>
  /// Binding for Fast Inputs device.
  /// </summary>
  [DeviceMatch(typeof(XF3xxDeviceMatchBase))]
  public class XF3xxIoFastInputsBinding : IDeviceBinding
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="XF3xxIoFastInputsBinding"/> class.
    /// </summary>
    public XF3xxIoFastInputsBinding()
    {
    }

    /// <summary>
    /// Gets or sets a value indicating whether fast source configuration is enabled.
    /// </summary>
    [ParameterBind(2147484161)]
    public FastInputConfiguration FI00Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether configure interrupt.
    /// </summary>
    [ParameterBind(2147484164)]
    public CounterInterruptConfiguration Counter00Interrupt { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether fast source configuration is enabled.
    /// </summary>
    [ParameterBind(2147484165)]
    public FastInputConfiguration FI01Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether fast source configuration is enabled.
    /// </summary>
    [ParameterBind(2147484169)]
    public FastInputConfiguration FI02Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether fast source configuration is enabled.
    /// </summary>
    [ParameterBind(2147484173)]
    public FastInputConfiguration FI03Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether configure interrupt.
    /// </summary>
    [ParameterBind(2147484176)]
    public CounterInterruptConfiguration Counter01Interrupt { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether fast source configuration is enabled.
    /// </summary>
    [ParameterBind(2147484177)]
    public FastInputConfiguration FI04Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether fast source configuration is enabled.
    /// </summary>
    [ParameterBind(2147484181)]
    public FastInputConfiguration FI05Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether fast source configuration is enabled.
    /// </summary>
    [ParameterBind(2147484185)]
    public FastInputConfiguration FI06Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether configure interrupt.
    /// </summary>
    [ParameterBind(2147484188)]
    public CounterInterruptConfiguration Counter02Interrupt { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether fast source configuration is enabled.
    /// </summary>
    [ParameterBind(2147484189)]
    public FastInputConfiguration FI07Configuration { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether fast source configuration is enabled.
    /// </summary>
    [ParameterBind(2147484193)]
    public FastInputConfiguration FI08Configuration { get; set; }

    /// <summary>
    /// Gets the meta object.
    /// </summary>
    public IMetaObject MetaObject { get; private set; }

    /// <inheritdoc />
    public void SetDeviceBinding(IMetaObject metaObject)
    {
      // The fast input IDs step by 4, from FI00 at 2147484161 to FI08 at 2147484193. A counter
      // interrupt comes after every third fast input and sits 3 above it: FI00 161 → 164, FI03 173
      // → 176, FI06 185 → 188. The match is the base class, so this binding applies to every
      // device that Cpu.IsDevice accepts.
      this.MetaObject = metaObject;
    }
  }
}
