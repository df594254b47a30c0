/*
 * Maps analog I/O type enum values to display ranges and unit suffixes, reads device binding
 * properties by name through reflection, scales raw counts linearly, and converts online variable
 * values to and from raw bytes. GetRange dispatches on the value's runtime type. Temperature enums
 * go to GetRtdScales, other known enums go to per-enum switches, and anything unmatched falls back
 * to the signed 16-bit range. ConvertRaw and ConverToRaw share one lookup: they find the IEC base
 * type of the device parameter mapped to the variable's address, fall back to INT, and parse that
 * type before converting.
 */
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using System;
using System.Collections.Generic;
using System.Linq;
using Evsatro.Devices;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.IoSimulator
{
    public static class IoSimulatorHelper
    {
        #region Const

        /// <summary>
        /// Fallback lower bound, the signed 16-bit minimum, used wherever no specific range or
        /// property value is found.
        /// </summary>
        public const Int32 DefaultMinimumValue = -32768;

        public const Int32 DefaultMaximumValue = 32767;

        #endregion

        #region Fields

        /// <summary>
        /// GetRange and GetUnit match against the value's runtime Type here, so a temperature enum
        /// missing from this array is treated like a current or voltage type.
        /// </summary>
        private static Type[] temperatureTypes = { typeof(InputTypeRtdEnum), typeof(InputTypeRtdEnumExtended), typeof(InputTypeRtdEnumNextoJet), typeof(InputTypeRtdEnumNextoXpress), typeof(InputTypeThermocopleEnum) };
        /// <summary>
        /// Contains on an Object array compares boxed values with Equals, so a value matches only
        /// the NotConfigured member of the same enum type.
        /// </summary>
        private static Object[] notConfiguretedTemperatures = { InputTypeRtdEnum.NotConfigured, InputTypeRtdEnumExtended.NotConfigured, InputTypeRtdEnumNextoJet.NotConfigured, InputTypeRtdEnumNextoXpress.NotConfigured, InputTypeThermocopleEnum.NotConfigured };
        /// <summary>
        /// Members of the temperature enums that measure resistance; GetUnit gives these an ohm
        /// suffix instead of a temperature unit.
        /// </summary>
        private static Object[] resistanceTemperatures = { InputTypeRtdEnum.R400, InputTypeRtdEnum.R4000, InputTypeRtdEnumExtended.R400, InputTypeRtdEnumExtended.R4000, InputTypeRtdEnumExtended.R10000, InputTypeRtdEnumNextoJet.R400, InputTypeRtdEnumNextoJet.R4000, InputTypeRtdEnumNextoJet.R10000, InputTypeRtdEnumNextoXpress.R400, InputTypeRtdEnumNextoXpress.R4000 };
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns (minimum, maximum) for an I/O type value. For example,
        /// InputTypeEnumReduced.Current_p4_to_p20mA gives (4, 20). The argument must be non-null,
        /// because the first check calls GetType on it.
        /// </summary>
        public static (Double, Double) GetRange(Object ioType)
        {
            // The temperature test runs first, so the temperature enums never reach the current
            // and voltage switches below.
            if (temperatureTypes.Contains(ioType.GetType()))
            {
                return GetRtdScales(ioType);
            }

            // Each branch deconstructs an Int32 pair and returns it, and the pair widens
            // implicitly to the Double tuple.
            if (ioType is InputTypeEnumNextoJet inputTypeEnumNextoJet)
            {
                (Int32 minRange, Int32 maxRange) = GetInputTypeNextoJet(inputTypeEnumNextoJet);
                return (minRange, maxRange);
            }

            if (ioType is InputTypeEnumReduced inputTypeEnumReduced)
            {
                (Int32 minRange, Int32 maxRange) = GetInputTypeReduced(inputTypeEnumReduced);
                return (minRange, maxRange);
            }

            if (ioType is OutputTypeEnumNJ6101 outputTypeEnumNJ6101)
            {
                (Int32 minRange, Int32 maxRange) = GetOutputTypeNJ6101(outputTypeEnumNJ6101);
                return (minRange, maxRange);
            }

            if (ioType is OutputTypeEnum outputTypeEnum)
            {
                (Int32 minRange, Int32 maxRange) = GetOutputType(outputTypeEnum);
                return (minRange, maxRange);
            }

            if (ioType is IOTypeHart ioTypeHart)
            {
                (Int32 minRange, Int32 maxRange) = GetIOTypeHart(ioTypeHart);
                return (minRange, maxRange);
            }

            if (ioType is OutputTypeEnumNextoXpress outputTypeEnumNextoXpress)
            {
                (Int32 minRange, Int32 maxRange) = GetOutpuTypeNextoXpress(outputTypeEnumNextoXpress);
                return (minRange, maxRange);
            }

            if (ioType is InputTypeEnumNextoXpress inputTypeEnumNextoXpress)
            {
                (Int32 minRange, Int32 maxRange) = GetInputTypeNextoXpress(inputTypeEnumNextoXpress);
                return (minRange, maxRange);
            }

            // Any other type, including non-enum objects, gets (-32768, 32767).
            return (DefaultMinimumValue, DefaultMaximumValue);
        }

        /// <summary>
        /// Members not listed here fall to the default 16-bit range.
        /// </summary>
        private static (Int32, Int32) GetInputTypeReduced(InputTypeEnumReduced inputTypeEnumReduced)
        {
            switch (inputTypeEnumReduced)
            {
                case InputTypeEnumReduced.Current_0_to_p20mA:
                    return (0, 20);
                case InputTypeEnumReduced.Current_n20_to_p20mA:
                    return (-20, 20);
                case InputTypeEnumReduced.Current_p4_to_p20mA:
                    return (4, 20);
                case InputTypeEnumReduced.Voltage_0_to_p10Vdc:
                    return (0, 10);
                case InputTypeEnumReduced.Voltage_n10_to_p10Vdc:
                    return (-10, 10);
                case InputTypeEnumReduced.Voltage_n5_to_p5Vdc:
                    return (-5, 5);
                default:
                    return (DefaultMinimumValue, DefaultMaximumValue);
            }
        }

        /// <summary>
        /// Unlike the reduced input enum, this switch lists only two voltage ranges and two current
        /// ranges.
        /// </summary>
        private static (Int32, Int32) GetOutputType(OutputTypeEnum outputTypeEnum)
        {
            switch (outputTypeEnum)
            {
                case OutputTypeEnum.Voltage_0_to_p10Vdc:
                    return (0, 10);
                case OutputTypeEnum.Voltage_n10_to_p10Vdc:
                    return (-10, 10);
                case OutputTypeEnum.Current_0_to_p20mA:
                    return (0, 20);
                case OutputTypeEnum.Current_p4_to_p20mA:
                    return (4, 20);
                default:
                    return (DefaultMinimumValue, DefaultMaximumValue);
            }
        }


        /// <summary>
        /// The plain 4–20 mA member and the HART variant share the same range.
        /// </summary>
        private static (Int32, Int32) GetIOTypeHart(IOTypeHart ioTypeHart)
        {
            switch (ioTypeHart)
            {
                case IOTypeHart.Current0to20mA:
                    return (0, 20);
                case IOTypeHart.Current4to20mA:
                case IOTypeHart.Current4to20mAHart:
                    return (4, 20);
                default:
                    return (DefaultMinimumValue, DefaultMaximumValue);
            }
        }

        /// <summary>
        /// Only unipolar ranges are listed; any other member falls to the default range.
        /// </summary>
        private static (Int32, Int32) GetOutputTypeNJ6101(OutputTypeEnumNJ6101 outputTypeEnumNJ6101)
        {
            switch (outputTypeEnumNJ6101)
            {
                case OutputTypeEnumNJ6101.Voltage_0_to_p10Vdc:
                    return (0, 10);
                case OutputTypeEnumNJ6101.Current_0_to_p20mA:
                    return (0, 20);
                case OutputTypeEnumNJ6101.Current_p4_to_p20mA:
                    return (4, 20);
                default:
                    return (DefaultMinimumValue, DefaultMaximumValue);
            }
        }

        /// <summary>
        /// Same mapping as the reduced input enum without the -20..20 mA case.
        /// </summary>
        private static (Int32, Int32) GetInputTypeNextoJet(InputTypeEnumNextoJet inputTypeEnumNextoJet)
        {
            switch (inputTypeEnumNextoJet)

            {
                case InputTypeEnumNextoJet.Current_0_to_p20mA:
                    return (0, 20);
                case InputTypeEnumNextoJet.Current_p4_to_p20mA:
                    return (4, 20);
                case InputTypeEnumNextoJet.Voltage_0_to_p10Vdc:
                    return (0, 10);
                case InputTypeEnumNextoJet.Voltage_n10_to_p10Vdc:
                    return (-10, 10);
                case InputTypeEnumNextoJet.Voltage_n5_to_p5Vdc:
                    return (-5, 5);
                default:
                    return (DefaultMinimumValue, DefaultMaximumValue);
            }
        }

        /// <summary>
        /// Only three members have ranges; any other member falls to the default range.
        /// </summary>
        private static (Int32, Int32) GetOutpuTypeNextoXpress(OutputTypeEnumNextoXpress outputTypeEnumNextoXpress)
        {
            switch (outputTypeEnumNextoXpress)

            {
                case OutputTypeEnumNextoXpress.Current_0_to_p20mA:
                    return (0, 20);
                case OutputTypeEnumNextoXpress.Current_p4_to_p20mA:
                    return (4, 20);
                case OutputTypeEnumNextoXpress.Voltage_0_to_p10Vdc:
                    return (0, 10);
                default:
                    return (DefaultMinimumValue, DefaultMaximumValue);
            }
        }

        /// <summary>
        /// Mirrors the NextoXpress output switch member for member.
        /// </summary>
        private static (Int32, Int32) GetInputTypeNextoXpress(InputTypeEnumNextoXpress inputTypeEnumNextoXpress)
        {
            switch (inputTypeEnumNextoXpress)

            {
                case InputTypeEnumNextoXpress.Current_0_to_p20mA:
                    return (0, 20);
                case InputTypeEnumNextoXpress.Current_p4_to_p20mA:
                    return (4, 20);
                case InputTypeEnumNextoXpress.Voltage_0_to_p10Vdc:
                    return (0, 10);
                default:
                    return (DefaultMinimumValue, DefaultMaximumValue);
            }
        }

        /// <summary>
        /// The 4000 ohm resistance type of this enum keeps the full 16-bit range; every other
        /// temperature type is read in tenths, so -32768..32767 becomes -3276.8..3276.7.
        /// </summary>
        private static (Double, Double) GetRtdScales(Object ioType)
        {
            // Only the R4000 member of this one enum is matched. R4000 of the other RTD enums, and
            // every thermocouple value, take the tenths range below.
            if (ioType is InputTypeRtdEnumNextoXpress inputTypeRtdEnumNextoXpress && inputTypeRtdEnumNextoXpress == InputTypeRtdEnumNextoXpress.R4000)
            {
                return (DefaultMinimumValue, DefaultMaximumValue);
            }
            // These are Doubles so the fractional bounds survive, while the branch above widens
            // its Int32 bounds implicitly.
            Double minRange = -3276.8;
            Double maxRange = 3276.7;
            return (minRange, maxRange);

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns defaultValue when the property is missing, its value is null, or its value is
        /// not exactly a T. For example, a boxed Int16 read with T = Int32 fails the is-test and
        /// yields the default.
        /// </summary>
        public static T GetPropertyValue<T>(IDeviceBinding deviceBinding, String propertyName, T defaultValue = default(T))
        {
            var value = GetPropertyValueToObject(deviceBinding, propertyName);
            if (value is T result)
                return result;

            return defaultValue;
        }

        /// <summary>
        /// Looks up a public instance property on the runtime type of the binding, not on the
        /// interface. The null-conditional returns null when no property has that name.
        /// </summary>
        public static Object GetPropertyValueToObject(IDeviceBinding deviceBinding, String propertyName)
        {
            var type = deviceBinding.GetType();
            var info = type.GetProperty(propertyName);
            return info?.GetValue(deviceBinding, null);
        }

        /// <summary>
        /// Builds the property names by suffixing the id. For example, id "Ch0" reads "Ch0MinValue"
        /// and "Ch0MaxValue", and each missing or non-Int32 property falls back to its 16-bit
        /// bound.
        /// </summary>
        public static void GetEngineeringUnitScale(IDeviceBinding devBinding, String id, out Int32 unitScaleMinValue, out Int32 unitScaleMaxValue)
        {
            unitScaleMinValue = GetPropertyValue(devBinding, id + "MinValue", DefaultMinimumValue);
            unitScaleMaxValue = GetPropertyValue(devBinding, id + "MaxValue", DefaultMaximumValue);
        }

        /// <summary>
        /// Parses type text such as "INT" into an IType through the language model manager's
        /// scanner and parser.
        /// </summary>
        public static IType ParseType(String type)
        {
            IScanner scanner = AP.Deps.LanguageModelMgr.CreateScanner(type, false, false, false, false);
            IParser parser = AP.Deps.LanguageModelMgr.CreateParser(scanner);
            IType iCompiledType = parser.ParseTypeDeclaration();
            return iCompiledType;
        }

        /// <summary>
        /// Finds the IEC base type of the parameter mapped to the variable's address on
        /// "Nexto.CYTATRO" connectors of category 41000 devices, then converts the raw bytes with that
        /// type.
        /// </summary>
        public static String ConvertRaw(Int32 projectHandle, Guid applicationGuid, IOnlineVarRef varRef, ByteOrder byteOrder)
                {
            // Devices are filtered by the numeric category 41000 before any connector is
            // inspected.
            IEnumerable<IDeviceObject> devices = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 41000);
            // The anonymous pairs carry device and connector context, but only the parameter's
            // BaseType is kept. The address test is an exact string comparison with the expression
            // text. FirstOrDefault yields null when no parameter matches.
            String iecVariableType = devices
               .SelectMany(io => io.Connectors.Cast<IConnector>(), (io, con) => new { io, con })
               .Where(a => a.con.Interface == "Nexto.CYTATRO")
               .SelectMany(a => a.con.HostParameterSet.Cast<IParameter>(), (a, param) => new { a, param })
               .Where(a => a.param.IoMapping.IecAddress == varRef.Expression.ToString())
               .Select(a => a.param.BaseType)
               .FirstOrDefault();

            // A variable with no mapped parameter is converted as INT.
            iecVariableType = iecVariableType == null ? "INT" : iecVariableType;

            IScanner scanner = AP.Deps.LanguageModelMgr.CreateScanner(iecVariableType, false, false, false, false);
            IParser parser = AP.Deps.LanguageModelMgr.CreateParser(scanner);
            // The parser must implement IParser2 and return an ICompiledType. Otherwise the
            // as-cast yields null and the call throws, or the explicit cast throws.
            ICompiledType iCompiledType = (ICompiledType)(parser as IParser2).ParseTypeDeclaration();

            // Decodes the variable's current raw bytes with the resolved type, the application and
            // the byte order, then returns the result as text.
            return AP.Deps.LanguageModelMgr.ConvertRaw(varRef.RawValue, iCompiledType, applicationGuid, byteOrder).ToString();

        }


        /// <summary>
        /// Reverse of ConvertRaw: encodes an Int32 into raw bytes for the same resolved IEC type
        /// and byte order.
        /// </summary>
        public static Byte[] ConverToRaw(Int32 projectHandle, Guid applicationGuid, IOnlineVarRef varRef, ByteOrder byteOrder, Int32 value)
        {
            IEnumerable<IDeviceObject> devices = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 41000);
            String iecVariableType = String.Empty;
            iecVariableType = devices
               .SelectMany(io => io.Connectors.Cast<IConnector>(), (io, con) => new { io, con })
               .Where(a => a.con.Interface == "Nexto.CYTATRO")
               .SelectMany(a => a.con.HostParameterSet.Cast<IParameter>(), (a, param) => new { a, param })
               .Where(a => a.param.IoMapping.IecAddress == varRef.Expression.ToString())
               .Select(a => a.param.BaseType)
               .FirstOrDefault();

            // Both a null result and an empty base type fall back to INT here.
            if (String.IsNullOrEmpty(iecVariableType))
            {
                iecVariableType = "INT";
            }

            IScanner scanner = AP.Deps.LanguageModelMgr.CreateScanner(iecVariableType, false, false, false, false);
            IParser parser = AP.Deps.LanguageModelMgr.CreateParser(scanner);

            ICompiledType iCompiledType = (ICompiledType)(parser as IParser2).ParseTypeDeclaration();

            return AP.Deps.LanguageModelMgr.ConvertToRaw(value, iCompiledType, applicationGuid, byteOrder);

        }

        /// <summary>
        /// Returns a unit suffix that starts with a space, or an empty string. The checks run in a
        /// fixed order: not-configured temperature values, then temperature enums, then enum names
        /// that mention current or voltage.
        /// </summary>
        public static String GetUnit(Object ioType, TemperatureUnitEnum? temperatureUnit)
        {
            // This check runs before GetType is called, so not-configured temperature values
            // return empty before any type check.
            if (notConfiguretedTemperatures.Contains(ioType))
            {
                return String.Empty;
            }

            if (temperatureTypes.Contains(ioType.GetType()))
            {
                // Resistance members take the ohm suffix whatever temperatureUnit holds.
                if (resistanceTemperatures.Contains(ioType))
                {
                    return " Ω";
                }

                // A temperature type with a null unit, or a unit other than Celsius or Fahrenheit,
                // falls through to the empty result.
                if (temperatureUnit != null)
                {

                    if (temperatureUnit == TemperatureUnitEnum.DegreeCelcius)
                    {
                    return " °C";
                    }
                    if (temperatureUnit == TemperatureUnitEnum.DegreeFahrenheit)
                    {
                    return " °F";
                    }
                }
            }
            else
            {
                // For an enum, ToString gives the member name. For example,
                // OutputTypeEnum.Current_p4_to_p20mA contains "Current" and gives " mA". A value
                // with no named member prints as a number and gets no unit.
                if (ioType.ToString().Contains("Current"))
                {
                    return " mA";
                }
                if (ioType.ToString().Contains("Voltage"))
                {
                    return " V";
                }
            }

            return String.Empty;
        }
        /// <summary>
        /// Clamps, then interpolates linearly. For example, value 5 in 0..10 scaled to 4..20 gives
        /// 4 + 0.5 × 16 = 12. The division is reached only when minValue &lt; value &lt; maxValue,
        /// so the divisor is positive. When minValue ≥ maxValue, every value returns one of the two
        /// bounds.
        /// </summary>
        public static Double ScaleValue(Int32 value, Int32 minValue, Int32 maxValue, Double minScale, Double maxScale)
        {
            if (value <= minValue)
            {
                return minScale;
            }

            if (value >= maxValue)
            {
                return maxScale;
            }

            // The difference is cast to Double before dividing, so the ratio keeps its fraction
            // instead of truncating to 0.
            return minScale + ((Double)(value - minValue) / (maxValue - minValue)) * (maxScale - minScale);
        }


        #endregion

}
}
