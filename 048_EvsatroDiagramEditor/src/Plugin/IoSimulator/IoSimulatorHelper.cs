/*
 * Translates IO channel configurations into the numbers and text that the IO simulator displays.
 * GetRange maps an input or output type enum value to its electrical range, GetUnit maps it to the
 * unit suffix shown after a value, and ScaleValue maps a raw value linearly from one range onto
 * another. GetPropertyValue and GetEngineeringUnitScale read per-channel limits from a device
 * binding by reflection on property names. ConvertRaw and ConverToRaw find a variable's base type
 * by matching its expression against host parameter IEC addresses, then use the language model
 * manager to convert between raw bytes and values of that type.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.DiagramEditor.Plugin.IoSimulator
{
    public static class IoSimulatorHelper
    {
        /// <summary>
        ///     Default minimum value of the IO range.
        /// </summary>
        public const int DefaultMinimumValue = -32768;

        /// <summary>
        ///     Default maximum value of the IO range.
        /// </summary>
        public const int DefaultMaximumValue = 32767;

        /// <summary>
        ///     Device category searched for the IO parameters.
        /// </summary>
        private const int PlcDeviceCategory = 41000;

        /// <summary>
        ///     Input IO range objects.
        /// </summary>
        private static Type[] temperatureTypes = new Type[]
        {
            typeof(InputTypeRtdEnum),
            typeof(InputTypeRtdEnumExtended),
            typeof(InputTypeRtdEnumNextoJet),
            typeof(InputTypeRtdEnumNextoXpress),
            typeof(InputTypeThermocopleEnum)
        };

        /// <summary>
        ///     Input temperatures, which requires an additional 'Not Configured' entry.
        /// </summary>
        private static object[] notConfiguretedTemperatures = new object[]
        {
            InputTypeRtdEnum.NotConfigured,
            InputTypeRtdEnumExtended.NotConfigured,
            InputTypeRtdEnumNextoJet.NotConfigured,
            InputTypeRtdEnumNextoXpress.NotConfigured,
            InputTypeThermocopleEnum.NotConfigured
        };

        /// <summary>
        ///     Input resitivities, which are part of temperatures and uses different unit.
        /// </summary>
        private static object[] resistanceTemperatures = new object[]
        {
            InputTypeRtdEnum.Resistance,
            InputTypeRtdEnumExtended.Resistance,
            InputTypeRtdEnumExtended.Resistance_ADAM,
            InputTypeRtdEnumExtended.Resistance_B3_B5_ADAM,
            InputTypeRtdEnumNextoJet.Resistance,
            InputTypeRtdEnumNextoJet.ResistanceB3B5,
            InputTypeRtdEnumNextoXpress.Resistance,
            InputTypeRtdEnumNextoXpress.ResistanceB3B5
        };

        /// <summary>
        ///     Gets an IO range for the given <paramref name="ioType"/>.
        /// </summary>
        /// <param name="ioType">The ENUM type to get the range from.</param>
        /// <param name="scaleValuesMinValue">The minimal value</param>
        /// <param name="scaleValuesMaxnValue">The maximal value.</param>
        public static void GetRange(object ioType, out double scaleValuesMinValue, out double scaleValuesMaxnValue)
        {
            // Defaults to the signed 16-bit range -32768..32767; any enum type or member not
            // handled below keeps it, for example OutputTypeEnum members other than the four
            // listed.
            scaleValuesMinValue = DefaultMinimumValue;
            scaleValuesMaxnValue = DefaultMaximumValue;

            // Each branch tests the boxed value's exact enum type, so a value of one enum never
            // matches another enum's cases even when the member names agree; within a matched
            // type, a member without a case keeps the defaults.
            if (ioType is InputTypeEnumReduced)
            {
                // For example, Current_4_20_mA yields 4..20 and Pressure yields -5..5.
                switch ((InputTypeEnumReduced)ioType)
                {
                    case InputTypeEnumReduced.Voltage_0_10_V:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 10;
                        break;

                    case InputTypeEnumReduced.Voltage_m10_p10_V:
                        scaleValuesMinValue = -10;
                        scaleValuesMaxnValue = 10;
                        break;

                    case InputTypeEnumReduced.Current_4_20_mA:
                        scaleValuesMinValue = 4;
                        scaleValuesMaxnValue = 20;
                        break;

                    case InputTypeEnumReduced.Current_0_10_mA:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 10;
                        break;

                    case InputTypeEnumReduced.Current_m10_p10_mA:
                        scaleValuesMinValue = -10;
                        scaleValuesMaxnValue = 10;
                        break;
                    case InputTypeEnumReduced.Pressure:
                        scaleValuesMinValue = -5;
                        scaleValuesMaxnValue = 5;
                        break;
                }
            }
            else if (ioType is OutputTypeEnum)
            {
                switch ((OutputTypeEnum)ioType)
                {
                    case OutputTypeEnum.Voltage_0_10_V:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 10;
                        break;

                    case OutputTypeEnum.Voltage_m10_p10_V:
                        scaleValuesMinValue = -10;
                        scaleValuesMaxnValue = 10;
                        break;

                    case OutputTypeEnum.Current_0_20_mA:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 20;
                        break;

                    case OutputTypeEnum.Current_4_20_mA:
                        scaleValuesMinValue = 4;
                        scaleValuesMaxnValue = 20;
                        break;
                }
            }
            else if (ioType is OutputTypeEnumNJ6101)
            {
                switch ((OutputTypeEnumNJ6101)ioType)
                {
                    case OutputTypeEnumNJ6101.Voltage_0_10_V:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 10;
                        break;

                    case OutputTypeEnumNJ6101.Current_0_20_mA:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 20;
                        break;

                    case OutputTypeEnumNJ6101.Current_4_20_mA:
                        scaleValuesMinValue = 4;
                        scaleValuesMaxnValue = 20;
                        break;
                }
            }
            else if (ioType is InputTypeEnumNextoJet)
            {
                switch ((InputTypeEnumNextoJet)ioType)
                {
                    case InputTypeEnumNextoJet.Current_0_20_mA:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 20;
                        break;

                    case InputTypeEnumNextoJet.Current_4_20_mA:
                        scaleValuesMinValue = 4;
                        scaleValuesMaxnValue = 20;
                        break;

                    case InputTypeEnumNextoJet.Voltage_0_10_V:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 10;
                        break;

                    case InputTypeEnumNextoJet.Voltage_m10_p10_V:
                        scaleValuesMinValue = -10;
                        scaleValuesMaxnValue = 10;
                        break;

                    case InputTypeEnumNextoJet.Pressure:
                        scaleValuesMinValue = -5;
                        scaleValuesMaxnValue = 5;
                        break;
                }
            }
            else if (ioType is OutputTypeEnumNextoXpress)
            {
                switch ((OutputTypeEnumNextoXpress)ioType)
                {
                    case OutputTypeEnumNextoXpress.Current_0_mA_20_mA:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 20;
                        break;

                    case OutputTypeEnumNextoXpress.Current_4_mA_20_mA:
                        scaleValuesMinValue = 4;
                        scaleValuesMaxnValue = 20;
                        break;

                    case OutputTypeEnumNextoXpress.Voltage_0_V_10_V:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 10;
                        break;
                }
            }
            else if (ioType is InputTypeEnumNextoXpress)
            {
                switch ((InputTypeEnumNextoXpress)ioType)
                {
                    case InputTypeEnumNextoXpress.Current_0_mA_20_mA:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 20;
                        break;

                    case InputTypeEnumNextoXpress.Current_4_mA_20_mA:
                        scaleValuesMinValue = 4;
                        scaleValuesMaxnValue = 20;
                        break;

                    case InputTypeEnumNextoXpress.Voltage_0_V_10_V:
                        scaleValuesMinValue = 0;
                        scaleValuesMaxnValue = 10;
                        break;
                }
            }

            // Extend the range of temperatures, except the B3/B5 resistance of the NextoXpress RTD inputs
            else if (temperatureTypes.Contains(ioType.GetType()))
            {
                // Every temperature type except the NextoXpress RTD ResistanceB3B5 value gets the
                // default range divided by ten, -3276.8..3276.7; that one value keeps
                // -32768..32767. A null ioType fails every is test and throws at the GetType call
                // above.
                if (!(ioType is InputTypeRtdEnumNextoXpress &&
                    (InputTypeRtdEnumNextoXpress)ioType == InputTypeRtdEnumNextoXpress.ResistanceB3B5))
                {
                    scaleValuesMinValue = -3276.8;
                    scaleValuesMaxnValue = 3276.7;
                }
            }
        }

        /// <summary>
        ///     Gets the property value of the given device identified by its <paramref name="propertyName"/>.
        /// </summary>
        public static T GetPropertyValue<T>(CodeBase.DeviceBinding.IDeviceBinding deviceBinding, string propertyName, T defaultValue = default)
        {
            // The pattern match succeeds only when the value is non-null and its runtime type is T
            // or derives from it; there is no numeric conversion, so a short property read with T
            // as int returns defaultValue. A missing property also ends at defaultValue, because
            // GetPropertyValueToObject returns null for it.
            if (GetPropertyValueToObject(deviceBinding, propertyName) is T result)
            {
                return result;
            }

            return defaultValue;
        }

        public static object GetPropertyValueToObject(CodeBase.DeviceBinding.IDeviceBinding deviceBinding, string propertyName)
        {
            // Looks up a public property by exact name on the binding's runtime type rather than
            // the declared interface, so properties of the concrete binding class are found; a
            // null deviceBinding throws here.
            var property = deviceBinding.GetType().GetProperty(propertyName);

            // Returns null both when the property is absent and when its value is null.
            return property?.GetValue(deviceBinding, null);
        }

        /// <summary>
        /// Gets an engineering unit scale.
        /// </summary>
        /// <param name="ioType">The ENUM type to get the engineering unit scale from.</param>
        /// <param name="devBinding">The device bindings.</param>
        /// <param name="id">The ID of the devices.</param>
        /// <param name="unitScaleMinValue">The minimal value</param>
        /// <param name="unitScaleMaxValue">The maximal value.</param>
        public static void GetEngineeringUnitScale(object ioType, CodeBase.DeviceBinding.IDeviceBinding devBinding, string id, out int unitScaleMinValue, out int unitScaleMaxValue)
        {
            // Property names are formed by suffixing the channel id, e.g. id "Ch3" reads
            // Ch3MinValue and Ch3MaxValue; a missing or non-int property gives -32768 or 32767
            // respectively.
            unitScaleMinValue = GetPropertyValue(devBinding, id + "MinValue", DefaultMinimumValue);
            unitScaleMaxValue = GetPropertyValue(devBinding, id + "MaxValue", DefaultMaximumValue);
        }

        public static IType ParseType(string type)
        {
            // Parses a type declaration string such as "INT" into a language model type, with the
            // same scanner arguments that ConvertRaw and ConverToRaw use.
            var scanner = SystemInstances.LanguageModelMgr.CreateScanner(type, false, false, false, false);
            return SystemInstances.LanguageModelMgr.CreateParser(scanner).ParseTypeDeclaration();
        }

        public static string ConvertRaw(int projectHandle, Guid applicationGuid, IOnlineVarRef varRef, ByteOrder byteOrder)
        {
            // The base type comes from the first host parameter whose IEC address equals the
            // variable's expression text. It is searched on "Nexto.CYTATRO" connectors of every
            // device in this category.
            var devices = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, PlcDeviceCategory);

            IOnlineVarRef varRef1 = varRef;
            // Evaluation is deferred and FirstOrDefault stops at the first match, so later
            // devices, connectors or parameters with the same address are never consulted; with no
            // match the result is null.
            string input = (from io in devices
                            from con in io.Connectors.Cast<IConnector>()
                            where con.Interface == "Nexto.CYTATRO"
                            from param in con.HostParameterSet.Cast<IParameter>()
                            where param.IoMapping.IecAddress == varRef1.Expression.ToString()
                            select param.BaseType)
                .FirstOrDefault();

            // Only null falls back here; a matched parameter with an empty BaseType string is
            // passed to the parser unchanged, whereas ConverToRaw treats empty like null.
            if (input == null)
            {
                input = "INT"; // Note: there is no LREAL or LINT
            }

            var inputScanner = SystemInstances.LanguageModelMgr.CreateScanner(input, false, false, false, false);
            // The parser is cast with as, so if the returned parser does not implement IParser2
            // the cast gives null and the call throws.
            var type = (SystemInstances.LanguageModelMgr.CreateParser(inputScanner) as IParser2).ParseTypeDeclaration();

            // The online variable's raw bytes are interpreted as the parsed type in the given byte
            // order and application context, then rendered as text.
            return SystemInstances.LanguageModelMgr.ConvertRaw(varRef.RawValue, type, applicationGuid, byteOrder).ToString();
        }

        public static byte[] ConverToRaw(int projectHandle, Guid applicationGuid, IOnlineVarRef varRef, ByteOrder byteOrder, int value)
        {
            // Performs the same base-type lookup as ConvertRaw, but in the opposite direction: an
            // int value is encoded into raw bytes.
            var devices = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, PlcDeviceCategory);

            var input = string.Empty;

            input = (from io in devices
                     from con in io.Connectors.Cast<IConnector>()
                     where con.Interface == "Nexto.CYTATRO"
                     from param in con.HostParameterSet.Cast<IParameter>()
                     where param.IoMapping.IecAddress == varRef.Expression.ToString()
                     select param.BaseType)
                .FirstOrDefault();

            // Both a null and an empty BaseType fall back to "INT".
            if (string.IsNullOrEmpty(input))
            {
                input = "INT"; // Note: there is no LREAL or LINT
            }

            var inputScanner = SystemInstances.LanguageModelMgr.CreateScanner(input, false, false, false, false);

            var type = (SystemInstances.LanguageModelMgr.CreateParser(inputScanner) as IParser2).ParseTypeDeclaration();
            return SystemInstances.LanguageModelMgr.ConvertToRaw(value, type, applicationGuid, byteOrder);
        }

        /// <summary>
        ///     Gets the unit of measurement based on the given <paramref name="ioType"/>.
        /// </summary>
        /// <param name="ioType">The ENUM type to get the unit from.</param>
        /// <param name="temperatureUnit">
        ///     The temperature type which is considered id the given <paramref name="ioType"/> type
        ///     is temperature
        /// </param>
        public static string GetUnit(object ioType, TemperatureUnitEnum? temperatureUnit)
        {
            // Checked first because the NotConfigured members belong to the temperature enums and
            // would otherwise get a temperature unit. Contains on object[] uses each boxed enum's
            // Equals, which requires the same enum type and value, so each NotConfigured entry
            // matches only its own enum.
            if (notConfiguretedTemperatures.Contains(ioType))
            {
                return string.Empty;
            }

            // A null ioType is not found in the array above and then throws at this GetType call.
            if (temperatureTypes.Contains(ioType.GetType()))
            {
                // Resistance members of the temperature enums are shown in ohms regardless of
                // temperatureUnit.
                if (resistanceTemperatures.Contains(ioType))
                {
                    // Each unit carries a leading space, e.g. value text "25" plus " °C" gives "25
                    // °C".
                    return " Ω";
                }
                else if (temperatureUnit.HasValue)
                {
                    // A temperature with no unit, or with a TemperatureUnitEnum value other than
                    // Celsius and Fahrenheit, falls through to the empty string at the end.
                    if (temperatureUnit == TemperatureUnitEnum.Celsius)
                    {
                        return " °C";
                    }
                    else if (temperatureUnit == TemperatureUnitEnum.Fahrenheit)
                    {
                        return " °F";
                    }
                }
            }
            else if (ioType.ToString().Contains("Current"))
            {
                // Non-temperature types are classified by the text of the enum member name, so any
                // member whose name contains "Current", such as Current_4_20_mA, gets mA; a name
                // containing both words would also get mA, because this test runs first.
                return " mA";
            }
            else if (ioType.ToString().Contains("Voltage"))
            {
                // For example, Voltage_m10_p10_V yields " V"; names such as Pressure match neither
                // test and get no unit.
                return " V";
            }

            return string.Empty;
        }

        /// <summary>
        ///     Converts related value from raw IO value to the scale.
        /// </summary>
        /// <param name="value">Related value.</param>
        /// <param name="minValue">IO min range value.</param>
        /// <param name="maxValue">IO max range value.</param>
        /// <param name="minScale">Scale min value.</param>
        /// <param name="maxScale">Scale max value.</param>
        public static double ScaleValue(int value, int minValue, int maxValue, double minScale, double maxScale)
        {
            // Out-of-range values are clamped to the scale ends. Because these tests return first,
            // the division below runs only when minValue < value < maxValue, so maxValue -
            // minValue is never zero there.
            if (value <= minValue)
            {
                return minScale;
            }
            else if (value >= maxValue)
            {
                return maxScale;
            }

            // Linear interpolation: for example, value 0 on the raw range -32768..32767 mapped to
            // 4..20 gives 4 + 32768 / 65535 * 16 ≈ 12.0001. The double cast keeps the quotient
            // fractional rather than using integer division.
            return minScale + ((double)(value - minValue) / (maxValue - minValue) * (maxScale - minScale));
        }
    }
}
