using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

using Evsatro.Devices.Configurations.Helpers;
using CodeObject;
using DeviceBinding.Mappings;
using CodeBase.Mappings;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// The Helper class for IO Connectors.
    /// </summary>
    public static class IoConnectorHelper
    {
        /// <summary>
        /// Determine if device has an IO Connector.
        /// </summary>
        /// <param name="projectHandle"></param>
        /// <returns></returns>
        [System.Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code")]
        public static bool HasIoConnector(int projectHandle)
        {
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);

            // A project without a CPU device returns false instead of throwing. Otherwise the loop
            // returns on the first connector of module type 60005.
            if (cpu != null)
            {
                foreach (IConnector con in cpu.Connectors)
                {
                    // This is the same module type test IsIoConnector uses, but here it is applied
                    // without IsIoConnector's Nexto CPU module check.
                    if (con.ModuleType == 60005)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if an Io Connector/CPU point object exists in a device.
        /// </summary>
        /// <param name="referenceStub">
        /// The reference stub.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool HasIoConnector(IMetaObjectStub referenceStub)
        {
            // The result comes from IoCpuCache, whose predicate is IsIoConnector. It is true only
            // for a Nexto CPU module that has a connector of module type 60005.
            IMetaObjectStub cpu = NextoDeviceHelper.GetNextoCpuDeviceFrom(referenceStub);
            return IoCpuCache.ContainsDevice(cpu);
        }

        /// <summary>
        /// Gets the name of the variable.
        /// </summary>
        /// <param name="parameterId">The parameter id.</param>
        /// <param name="connector">The connector.</param>
        /// <returns>see summary</returns>
        public static string GetVariableName(long parameterId, IConnector connector)
        {
            IParameter10 parameter = (IParameter10)ParameterHelper.GetConnectorParameter(parameterId, connector);
            // Only the first dot counts. For an Address of "a.b)" the dot is at 1, Substring(2)
            // gives "b)" and the result is "b"; "a.b.c)" gives "b.c". With no dot, IndexOf returns
            // -1 and the whole address is kept, minus any ')'.
            int parenPos = parameter.SubElements["Address"].Value.IndexOf(".", StringComparison.OrdinalIgnoreCase);
            return parameter.SubElements["Address"].Value.Substring(parenPos + 1)
                .Replace(")", string.Empty);
        }

        /// <summary>
        /// Get the variable name.
        /// </summary>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <returns>
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public static string GetVariableName(IParameter parameter)
        {
            // Only the last dot-separated segment is returned. Split always yields at least one
            // element, so an expression without a dot comes back whole, not null.
            return MappingVariableAccessProviderAttribute
                .ExtractExpression(parameter.SubElements["Address"].Value).Split(new[] { '.' }).LastOrDefault();
        }

        /// <summary>
        /// Gets the type of the variable.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>see summary</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        public static string GetVariableType(IParameter parameter)
        {
            // The first custom item named "StructVarType", ignoring case, wins. Its index, not its
            // value, is handed to GetVarTypeName.
            for (int index = 0; index < parameter.CustomItems.Count; index++)
            {
                if (parameter.CustomItems[index].Name.Equals("StructVarType", StringComparison.OrdinalIgnoreCase))
                {
                    return CoDeSysDeviceHelper.GetVarTypeName(parameter, index).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            // When no item matches, the result is an empty string, never null.
            return string.Empty;
        }

        /// <summary>
        /// Get the Configs from Fast IO properties.
        /// </summary>
        /// <param name="connector">The fast input connector.</param>
        /// <returns>The <see cref="IEnumerable"/> of parameter value configs.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "TODO: Fix and remove this when possible.")]
        public static IEnumerable<FastInputConfiguration> GetFastInputsParameterValues(IExplicitConnector connector)
        {
            yield break;
        }

        /// <summary>
        /// Get the Configs from Fast IO properties.
        /// </summary>
        /// <param name="connector">The fast input connector.</param>
        /// <returns>The <see cref="IEnumerable"/> of parameter value configs.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IExplicitConnector here is an indication that this should only be used with Explicit Connectors objects")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        public static IList<FastOutputConfiguration> GetFastOutputsParameterValues(IExplicitConnector connector)
        {
            // The four ids are consecutive and are read in channel order 00 to 03. Index n of the
            // returned list is therefore channel n. The first id is declared ulong, but its value
            // fits in a long for the cast.
            const ulong fastOuptBlockForChannel00Id = 2147484417;
            const long fastOuptBlockForChannel01Id = 2147484418;
            const long fastOuptBlockForChannel02Id = 2147484419;
            const long fastOuptBlockForChannel03Id = 2147484420;

            var fastOuptBlockForChannel00 = (IParameter10)ParameterHelper.GetConnectorParameter((long)fastOuptBlockForChannel00Id, connector);
            var fastOuptBlockForChannel01 = (IParameter10)ParameterHelper.GetConnectorParameter(fastOuptBlockForChannel01Id, connector);
            var fastOuptBlockForChannel02 = (IParameter10)ParameterHelper.GetConnectorParameter(fastOuptBlockForChannel02Id, connector);
            var fastOuptBlockForChannel03 = (IParameter10)ParameterHelper.GetConnectorParameter(fastOuptBlockForChannel03Id, connector);

            // Enum.Parse accepts a member name or a numeric string, and a number that names no
            // member still parses. Any other text throws. A null parameter from the lookup would
            // throw at .Value.
            List<FastOutputConfiguration> result = new List<FastOutputConfiguration>
            {
                (FastOutputConfiguration)Enum.Parse(typeof(FastOutputConfiguration), fastOuptBlockForChannel00.Value.ToString()),
                (FastOutputConfiguration)Enum.Parse(typeof(FastOutputConfiguration), fastOuptBlockForChannel01.Value.ToString()),
                (FastOutputConfiguration)Enum.Parse(typeof(FastOutputConfiguration), fastOuptBlockForChannel02.Value.ToString()),
                (FastOutputConfiguration)Enum.Parse(typeof(FastOutputConfiguration), fastOuptBlockForChannel03.Value.ToString())
            };

            return result;
        }

        /// <summary>
        /// The NumberOfInputsRequired
        /// </summary>
        /// <param name="fastInputConfiguration">The fast input configuration.</param>
        /// <returns>The N. of Inputs.</returns>
        public static int NumberOfInputsRequired(FastInputConfiguration fastInputConfiguration)
        {
            // Any value not listed below, including an undefined enum value, leaves the result at
            // 0.
            int numberOfInputsRequired = 0;

            switch (fastInputConfiguration)
            {
                // Counter modes with a zero input need three inputs. The same modes without it
                // need two.
                case FastInputConfiguration.CounterUpDownTwoPhaseWithZero:
                case FastInputConfiguration.CounterUpDownSinglePhaseWithZero:
                case FastInputConfiguration.CounterQuadrature2xWithZero:
                case FastInputConfiguration.CounterQuadrature4xWithZero:
                    numberOfInputsRequired = 3;
                    break;
                case FastInputConfiguration.CounterUpDownTwoPhase:
                case FastInputConfiguration.CounterUpDownSinglePhase:
                case FastInputConfiguration.CounterQuadrature2x:
                case FastInputConfiguration.CounterQuadrature4x:
                    numberOfInputsRequired = 2;
                    break;
                // Plain input, single-direction counters and all interruption modes use one input
                // each.
                case FastInputConfiguration.DigitalInput:
                case FastInputConfiguration.CounterUp:
                case FastInputConfiguration.CounterDown:
                case FastInputConfiguration.InterruptionRisingAndFallingEdge:
                case FastInputConfiguration.InterruptionFallingEdge:
                case FastInputConfiguration.InterruptionRisingEdge:
                    numberOfInputsRequired = 1;
                    break;
            }

            return numberOfInputsRequired;
        }

        /// <summary>
        /// The cache is static and readonly, so it is built once per AppDomain when the class is
        /// first used. Every caller of HasIoConnector(IMetaObjectStub) shares it.
        /// </summary>
        private static readonly DeviceObjectCache IoCpuCache = new DeviceObjectCache(IsIoConnector);

        /// <summary>
        /// Determines if an Io Connector point object exists in a device.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool IsIoConnector(DeviceObjectCacheInfo info)
        {
            // Devices that are not Nexto CPU modules are never counted, even if they have a
            // connector of module type 60005.
            if (NextoDeviceHelper.IsNextoCpuModule(info.DeviceIdentification))
            {
                // Cast<IConnector> throws if any entry in Connectors is not an IConnector. Any
                // stops at the first match.
                return info.DeviceObject.Connectors.Cast<IConnector>().Where(
                    con => con.ModuleType == 60005).Any();
            }

            return false;
        }
    }
}
