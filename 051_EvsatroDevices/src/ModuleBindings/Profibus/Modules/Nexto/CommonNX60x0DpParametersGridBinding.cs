/*
 * Converts the 11-byte user-parameter block of two thermocouple- and RTD-style input modules
 * between its string form and typed, exportable properties. Each class keeps a byte buffer that
 * both directions share. The setter decodes the string into bytes and, only when exactly 11 bytes
 * come back, copies the packed fields into the enum properties. The getter packs the current
 * property values back into that buffer and re-encodes it. Bytes the getter never writes (0 and 2,
 * plus any positions outside the packed fields) survive a set-then-get round trip, but only while
 * the buffer still has 11 bytes.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto;
using ImportExport.Attributes;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using Evsatro.Utilities;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;

/// <summary>
/// Binding for the thermocouple variant. Byte 1 holds two module-wide settings, and bytes 3 to 10
/// hold one channel each: Input n lives in byte n + 3, so Input00 is byte 3 and Input07 is byte 10.
/// </summary>
public class CommonNX6010DpParametersGridBinding : IDeviceBinding
{
    /// <summary>
    /// Last string passed in or produced. The getter overwrites it on every read, so it reflects
    /// the most recent get or set.
    /// </summary>
    private string _userParameter;
    /// <summary>
    /// Shared buffer between the getter and setter. Because the getter writes into it in place
    /// rather than rebuilding it, bytes and positions that no property maps to keep whatever the
    /// last successful set decoded.
    /// </summary>
    private byte[] _userParameterBytes;
    /// <summary>
    /// The same binding id and name appear on the NX6020 class. The two classes describe the same
    /// parameter slot with different layouts inside it.
    /// </summary>
    [ParameterBind(327681L, "userParameter")]
    public string UserParameter
    {
        // Builds the string from the properties on every read. It reuses the buffer so unmapped
        // content is kept, then encodes it through ParameterHelper.
        get
        {
            // A null buffer, or one of the wrong length left by a set that decoded to another
            // size, is replaced with 11 zero bytes. This drops any earlier unmapped content. For
            // example, a set that decoded to 10 bytes makes the next get emit zeros in bytes 0 and
            // 2.
            if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
            { _userParameterBytes = new byte[_userParameterSize]; }

            // Byte 1 carries the noise filter at position 0 and the temperature unit at position
            // 4. Both use the single-position overload, unlike the NX6020 class, which gives its
            // filter the range 0 to 3.
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, (int)NoiseSuppressionFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 4, (int)TemperatureUnit);

            // Channel type occupies positions 0 to 3 of each channel byte. The enum value is cast
            // to int with no range check before being written.
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 3, (int)Input00TypeThermocouple);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 3, (int)Input01TypeThermocouple);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 3, (int)Input02TypeThermocouple);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 3, (int)Input03TypeThermocouple);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, 3, (int)Input04TypeThermocouple);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 3, (int)Input05TypeThermocouple);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, 3, (int)Input06TypeThermocouple);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 0, 3, (int)Input07TypeThermocouple);

            // Digital filter occupies positions 4 to 5 of the same channel byte.
            // Input03DigitalFilter, for example, goes into byte 6 (3 + 3).
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 4, 5, (int)Input00DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 4, 5, (int)Input01DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 4, 5, (int)Input02DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 4, 5, (int)Input03DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 4, 5, (int)Input04DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 4, 5, (int)Input05DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 4, 5, (int)Input06DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 4, 5, (int)Input07DigitalFilter);

            // Cold junction compensation uses the single position 6. Position 7 of the channel
            // bytes is not written, so it keeps its decoded value.
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, (int)Input00ColdJunctionCompensation);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, (int)Input01ColdJunctionCompensation);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 6, (int)Input02ColdJunctionCompensation);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 6, (int)Input03ColdJunctionCompensation);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 6, (int)Input04ColdJunctionCompensation);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 6, (int)Input05ColdJunctionCompensation);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 6, (int)Input06ColdJunctionCompensation);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 6, (int)Input07ColdJunctionCompensation);

            // Caches the freshly encoded string in the field and returns it in one step.
            return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
        }
        // Decodes an incoming string and refreshes the properties from it. The setter must run
        // before the getter for bytes 0 and 2 to carry anything other than zeros.
        set
        {
            _userParameter = value;
            // The decoded array replaces the shared buffer even if its length is wrong. The getter
            // then discards it on the next read.
            _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

            // Only an exact 11-byte result is unpacked. Any other length leaves every property at
            // its previous value, with no error raised here.
            if (_userParameterBytes.Length == _userParameterSize)
            {
                // Reads back the same byte and positions that the getter writes, so the two
                // directions stay symmetric. Changing a position in one place without the other
                // breaks the round trip.
                NoiseSuppressionFilter = (FilterEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0);
                TemperatureUnit = (TemperatureUnitEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 4);
                
                // The extracted integer is cast straight to the enum. C# allows values that match
                // no named member, so such values pass through unchanged.
                Input00TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 3);
                Input01TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 3);
                Input02TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 3);
                Input03TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 3);
                Input04TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0, 3);
                Input05TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 3);
                Input06TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0, 3);
                Input07TypeThermocouple = (InputTypeThermocopleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 0, 3);

                // Positions 4 to 5 per channel, matching the getter's digital filter writes.
                Input00DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 4, 5);
                Input01DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 4, 5);
                Input02DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 4, 5);
                Input03DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 4, 5);
                Input04DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 4, 5);
                Input05DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 4, 5);
                Input06DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 4, 5);
                Input07DigitalFilter = (DigitalFilterThermocoupleEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 4, 5);

                // Position 6 per channel, matching the getter's cold junction writes.
                Input00ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 6);
                Input01ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 6);
                Input02ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 6);
                Input03ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 6);
                Input04ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 6);
                Input05ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 6);
                Input06ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 6);
                Input07ColdJunctionCompensation = (EnabledDisabledEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 6);
            }
        }
    }

    /// <summary>
    /// The properties below are the decoded view of the buffer. Editing one has no effect on the
    /// buffer until the next read of UserParameter packs it.
    /// </summary>
    [Exportable]
    public FilterEnumReduced NoiseSuppressionFilter { get; set; }
    [Exportable]
    public TemperatureUnitEnum TemperatureUnit { get; set; }
    
    /// <summary>
    /// Each channel has three properties here. The getter packs them into byte 3 for Input00,
    /// rising by one per channel.
    /// </summary>
    [Exportable]
    public InputTypeThermocopleEnum Input00TypeThermocouple { get; set; }
    [Exportable]
    public DigitalFilterThermocoupleEnum Input00DigitalFilter { get; set; }
    [Exportable]
    public EnabledDisabledEnum Input00ColdJunctionCompensation { get; set; }

    [Exportable]
    public InputTypeThermocopleEnum Input01TypeThermocouple { get; set; }
    [Exportable]
    public DigitalFilterThermocoupleEnum Input01DigitalFilter { get; set; }
    [Exportable]
    public EnabledDisabledEnum Input01ColdJunctionCompensation { get; set; }

    [Exportable]
    public InputTypeThermocopleEnum Input02TypeThermocouple { get; set; }
    [Exportable]
    public DigitalFilterThermocoupleEnum Input02DigitalFilter { get; set; }
    [Exportable]
    public EnabledDisabledEnum Input02ColdJunctionCompensation { get; set; }

    [Exportable]
    public InputTypeThermocopleEnum Input03TypeThermocouple { get; set; }
    [Exportable]
    public DigitalFilterThermocoupleEnum Input03DigitalFilter { get; set; }
    [Exportable]
    public EnabledDisabledEnum Input03ColdJunctionCompensation { get; set; }

    [Exportable]
    public InputTypeThermocopleEnum Input04TypeThermocouple { get; set; }
    [Exportable]
    public DigitalFilterThermocoupleEnum Input04DigitalFilter { get; set; }
    [Exportable]
    public EnabledDisabledEnum Input04ColdJunctionCompensation { get; set; }

    [Exportable]
    public InputTypeThermocopleEnum Input05TypeThermocouple { get; set; }
    [Exportable]
    public DigitalFilterThermocoupleEnum Input05DigitalFilter { get; set; }
    [Exportable]
    public EnabledDisabledEnum Input05ColdJunctionCompensation { get; set; }


    [Exportable]
    public InputTypeThermocopleEnum Input06TypeThermocouple { get; set; }
    [Exportable]
    public DigitalFilterThermocoupleEnum Input06DigitalFilter { get; set; }
    [Exportable]
    public EnabledDisabledEnum Input06ColdJunctionCompensation { get; set; }

    [Exportable]
    public InputTypeThermocopleEnum Input07TypeThermocouple { get; set; }
    [Exportable]
    public DigitalFilterThermocoupleEnum Input07DigitalFilter { get; set; }
    [Exportable]
    public EnabledDisabledEnum Input07ColdJunctionCompensation { get; set; }

    /// <summary>
    /// Expected decoded length that the getter and setter both check. Instance field initializers
    /// run before any constructor body, so it is already 11 when either accessor first runs.
    /// </summary>
    private int _userParameterSize = 11;
    /// <summary>
    /// Set only through SetDeviceBinding. Nothing else in this class reads it.
    /// </summary>
    public IMetaObject MetaObject { get; private set; }

    /// <summary>
    /// Stores the meta object handed over by the binding framework. It has no effect on the byte
    /// packing.
    /// </summary>
    public void SetDeviceBinding(IMetaObject metaObject)
    {
        MetaObject = metaObject;
    }

}


/// <summary>
/// Binding for the RTD variant. It uses the same 11-byte block and channel-per-byte scheme (Input n
/// in byte n + 3) but a different field split inside each byte.
/// </summary>
public class CommonNX6020DpParametersGridBinding : IDeviceBinding
{
    /// <summary>
    /// Last string passed in or produced; refreshed on every get.
    /// </summary>
    private string _userParameter;
    /// <summary>
    /// Shared buffer. As in the NX6010 class, unmapped bytes persist between a successful set and
    /// later gets.
    /// </summary>
    private byte[] _userParameterBytes;
    /// <summary>
    /// Same binding id and name as the NX6010 class.
    /// </summary>
    [ParameterBind(327681L, "userParameter")]
    public string UserParameter
    {
        // Packs the properties into the reused buffer and encodes it. No channel byte has an
        // unwritten position in this layout, unlike the NX6010 class.
        get
        {
            // A missing or wrong-length buffer is replaced by 11 zero bytes, losing bytes 0 and 2
            // from the last decode.
            if (_userParameterBytes == null || _userParameterBytes.Length != _userParameterSize)
            { _userParameterBytes = new byte[_userParameterSize]; }

            // Here the noise filter takes positions 0 to 3 of byte 1 using FilterEnum, and the
            // temperature unit keeps the single position 4.
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 0, 3, (int)NoiseSuppressionFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[1], 4, (int)TemperatureUnit);

            // Channel type takes positions 0 to 4, one position wider than the NX6010 type field.
            // This pushes the other channel fields up.
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 0, 4, (int)Input00Type);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 0, 4, (int)Input01Type);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 0, 4, (int)Input02Type);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 0, 4, (int)Input03Type);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 0, 4, (int)Input04Type);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 0, 4, (int)Input05Type);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 0, 4, (int)Input06Type);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 0, 4, (int)Input07Type);

            // Wire configuration uses the single position 5 in each channel byte.
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 5, (int)Input00WireConfiguration);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 5, (int)Input01WireConfiguration);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 5, (int)Input02WireConfiguration);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 5, (int)Input03WireConfiguration);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 5, (int)Input04WireConfiguration);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 5, (int)Input05WireConfiguration);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 5, (int)Input06WireConfiguration);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 5, (int)Input07WireConfiguration);

            // Digital filter takes positions 6 to 7. For example, Input05DigitalFilter lands in
            // byte 8 (5 + 3) at positions 6 and 7.
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[3], 6, 7, (int)Input00DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[4], 6, 7, (int)Input01DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[5], 6, 7, (int)Input02DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[6], 6, 7, (int)Input03DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[7], 6, 7, (int)Input04DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[8], 6, 7, (int)Input05DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[9], 6, 7, (int)Input06DigitalFilter);
            OperatingOverBytes.SetValueToByte(ref _userParameterBytes[10], 6, 7, (int)Input07DigitalFilter);

            // Stores and returns the encoded string.
            return _userParameter = ParameterHelper.ConvertByteArrayToStringParam(_userParameterBytes);
        }
        // Decodes the string and, when the length matches, refreshes all channel properties and
        // the two module-wide ones.
        set
        {
            _userParameter = value;
            // The decoded array becomes the shared buffer whatever its length. A mismatched one is
            // replaced on the next get.
            _userParameterBytes = ParameterHelper.ConvertStringParamToByteArray(_userParameter);

            // Any length other than 11 skips unpacking, so the properties keep their old values.
            if (_userParameterBytes.Length == _userParameterSize)
            {
                // Mirrors the getter's 0 to 3 range on byte 1. The NX6010 class reads only
                // position 0 here.
                NoiseSuppressionFilter = (FilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 0, 3);
                TemperatureUnit = (TemperatureUnitEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[1], 4);

                // Positions 0 to 4 per channel, cast to the extended RTD type enum without
                // validation.
                Input00Type = (InputTypeRtdEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 0, 4);
                Input01Type = (InputTypeRtdEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 0, 4);
                Input02Type = (InputTypeRtdEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 0, 4);
                Input03Type = (InputTypeRtdEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 0, 4);
                Input04Type = (InputTypeRtdEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 0, 4);
                Input05Type = (InputTypeRtdEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 0, 4);
                Input06Type = (InputTypeRtdEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 0, 4);
                Input07Type = (InputTypeRtdEnumExtended)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 0, 4);

                // Position 5 per channel, matching the getter.
                Input00WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3], 5);
                Input01WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4], 5);
                Input02WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5], 5);
                Input03WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6], 5);
                Input04WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7], 5);
                Input05WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8], 5);
                Input06WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9], 5);
                Input07WireConfiguration = (WireConfigurationEnumReduced)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10], 5);

                // Positions 6 to 7 per channel, matching the getter. The enum differs from the
                // thermocouple class's digital filter type.
                Input00DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[3],6,7);
                Input01DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[4],6,7);
                Input02DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[5],6,7);
                Input03DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[6],6,7);
                Input04DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[7],6,7);
                Input05DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[8],6,7);
                Input06DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[9],6,7);
                Input07DigitalFilter = (DigitalFilterEnum)OperatingOverBytes.GetValueFromByte(_userParameterBytes[10],6,7);
            }
        }
    }

    /// <summary>
    /// Decoded view of byte 1. It is written back only when UserParameter is read.
    /// </summary>
    [Exportable]
    public FilterEnum NoiseSuppressionFilter { get; set; }
    [Exportable]
    public TemperatureUnitEnum TemperatureUnit { get; set; }

    /// <summary>
    /// Per-channel properties follow, three per channel, from Input00 in byte 3 up to Input07 in
    /// byte 10.
    /// </summary>
    [Exportable]
    public InputTypeRtdEnumExtended Input00Type { get; set; }
    [Exportable]
    public WireConfigurationEnumReduced Input00WireConfiguration { get; set; }
    [Exportable]
    public DigitalFilterEnum Input00DigitalFilter { get; set; }

    [Exportable]
    public InputTypeRtdEnumExtended Input01Type { get; set; }
    [Exportable]
    public WireConfigurationEnumReduced Input01WireConfiguration { get; set; }
    [Exportable]
    public DigitalFilterEnum Input01DigitalFilter { get; set; }

    [Exportable]
    public InputTypeRtdEnumExtended Input02Type { get; set; }
    [Exportable]
    public WireConfigurationEnumReduced Input02WireConfiguration { get; set; }
    [Exportable]
    public DigitalFilterEnum Input02DigitalFilter { get; set; }

    [Exportable]
    public InputTypeRtdEnumExtended Input03Type { get; set; }
    [Exportable]
    public WireConfigurationEnumReduced Input03WireConfiguration { get; set; }
    [Exportable]
    public DigitalFilterEnum Input03DigitalFilter { get; set; }

    [Exportable]
    public InputTypeRtdEnumExtended Input04Type { get; set; }
    [Exportable]
    public WireConfigurationEnumReduced Input04WireConfiguration { get; set; }
    [Exportable]
    public DigitalFilterEnum Input04DigitalFilter { get; set; }

    [Exportable]
    public InputTypeRtdEnumExtended Input05Type { get; set; }
    [Exportable]
    public WireConfigurationEnumReduced Input05WireConfiguration { get; set; }
    [Exportable]
    public DigitalFilterEnum Input05DigitalFilter { get; set; }

    [Exportable]
    public InputTypeRtdEnumExtended Input06Type { get; set; }
    [Exportable]
    public WireConfigurationEnumReduced Input06WireConfiguration { get; set; }
    [Exportable]
    public DigitalFilterEnum Input06DigitalFilter { get; set; }

    [Exportable]
    public InputTypeRtdEnumExtended Input07Type { get; set; }
    [Exportable]
    public WireConfigurationEnumReduced Input07WireConfiguration { get; set; }
    [Exportable]
    public DigitalFilterEnum Input07DigitalFilter { get; set; }

    /// <summary>
    /// Expected decoded length that both accessors check. It is initialized before any accessor can
    /// run.
    /// </summary>
    private int _userParameterSize = 11;
    /// <summary>
    /// Assigned only by SetDeviceBinding and not used by the packing logic.
    /// </summary>
    public IMetaObject MetaObject { get; private set; }

    /// <summary>
    /// Keeps the meta object supplied by the binding framework.
    /// </summary>
    public void SetDeviceBinding(IMetaObject metaObject)
    {
        MetaObject = metaObject;
    }

}
