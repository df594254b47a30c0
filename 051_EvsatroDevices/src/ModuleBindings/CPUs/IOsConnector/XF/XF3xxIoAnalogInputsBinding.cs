using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF.Matches;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector.XF
{
  /// <summary>
  /// Binding for Analog Inputs device.
  /// </summary>
  [DeviceMatch(typeof(XF3xxIoAnalogInputsDeviceMatch))]
  public class XF3xxIoAnalogInputsBinding : IDeviceBinding
  {
    /// <summary>
    /// Number of analog input channels.
    /// </summary>
    public const int ChannelsCount = 10;

    /// <summary>
    /// Offset for open-circuit value property.
    /// </summary>
    private const int OpenCircuitOffset = 10;

    /// <summary>
    /// Initializes a new instance of the <see cref="XF3xxIoAnalogInputsBinding"/> class.
    /// </summary>
    public XF3xxIoAnalogInputsBinding()
    {
    }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484673)]
    public InputTypeEnumNextoXpress InputTypeAI00 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484674)]
    public DigitalFilterEnum InputFilterAI00 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484683)]
    public OpenCircuitEnum InputOpenCircuitValueAI00 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484675)]
    public InputTypeEnumNextoXpress InputTypeAI01 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484676)]
    public DigitalFilterEnum InputFilterAI01 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484684)]
    public OpenCircuitEnum InputOpenCircuitValueAI01 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484677)]
    public InputTypeEnumNextoXpress InputTypeAI02 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484678)]
    public DigitalFilterEnum InputFilterAI02 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484685)]
    public OpenCircuitEnum InputOpenCircuitValueAI02 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484679)]
    public InputTypeEnumNextoXpress InputTypeAI03 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484680)]
    public DigitalFilterEnum InputFilterAI03 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484686)]
    public OpenCircuitEnum InputOpenCircuitValueAI03 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484681)]
    public InputTypeEnumNextoXpress InputTypeAI04 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484682)]
    public DigitalFilterEnum InputFilterAI04 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484687)]
    public OpenCircuitEnum InputOpenCircuitValueAI04 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484688)]
    public InputTypeEnumNextoXpress InputTypeAI05 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484689)]
    public DigitalFilterEnum InputFilterAI05 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484698)]
    public OpenCircuitEnum InputOpenCircuitValueAI05 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484690)]
    public InputTypeEnumNextoXpress InputTypeAI06 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484691)]
    public DigitalFilterEnum InputFilterAI06 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484699)]
    public OpenCircuitEnum InputOpenCircuitValueAI06 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484692)]
    public InputTypeEnumNextoXpress InputTypeAI07 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484693)]
    public DigitalFilterEnum InputFilterAI07 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484700)]
    public OpenCircuitEnum InputOpenCircuitValueAI07 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484694)]
    public InputTypeEnumNextoXpress InputTypeAI08 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484695)]
    public DigitalFilterEnum InputFilterAI08 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484701)]
    public OpenCircuitEnum InputOpenCircuitValueAI08 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input type.
    /// </summary>
    [ParameterBind(2147484696)]
    public InputTypeEnumNextoXpress InputTypeAI09 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input filter.
    /// </summary>
    [ParameterBind(2147484697)]
    public DigitalFilterEnum InputFilterAI09 { get; set; }

    /// <summary>
    /// Gets or sets a value indicating input open circuit value.
    /// </summary>
    [ParameterBind(2147484702)]
    public OpenCircuitEnum InputOpenCircuitValueAI09 { get; set; }

    /// <summary>
    /// Gets the meta object.
    /// </summary>
    public IMetaObject MetaObject { get; private set; }

    /// <inheritdoc />
    public void SetDeviceBinding(IMetaObject metaObject)
    {
      // Each channel has a type, a filter and an open-circuit property. ChannelsCount (10) matches
      // AI00 to AI09. The IDs fall into two blocks of five channels. In each block the type/filter
      // pairs come first, one after another, and the open-circuit IDs follow. An open-circuit ID
      // is the block's first type ID plus 10 plus the channel's position in the block. For AI00
      // that gives 2147484673 + 10 + 0 = 2147484683, and for AI06 it gives 2147484688 + 10 + 1 =
      // 2147484699. The second block's pairs begin at 2147484688, not right after 2147484687, so
      // the IDs cannot be counted as one running sequence. When adding or moving a channel, keep
      // its three IDs in this layout. MetaObject is null until this method runs, and each call
      // replaces it.
      this.MetaObject = metaObject;
    }
  }
}
