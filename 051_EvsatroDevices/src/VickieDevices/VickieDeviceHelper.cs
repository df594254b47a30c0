namespace Evsatro.Devices.VickieDevices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NetExtensions;
    using NextoSet;
    using NextoVickie;
    using ShapeControllers.DevicesBase;

    /// <summary>
    /// Provides static help methods to build the NextoSet from device descriptions for use in project.
    /// </summary>
    public static class VickieDeviceHelper
    {
        /// <summary>
        /// Gets all CPUs for the provided <paramref name="families" />.
        /// </summary>
        /// <param name="families">The families.</param>
        /// <returns>CPUs with the provided families.</returns>
        public static IEnumerable<ICpuBase> GetCpusByFamily(params Guid[] families)
        {
            // Reads DeviceBuilder.CpusCollection through a deferred query. The filter runs again
            // on each enumeration and sees the collection as it is at that moment.
            return FilterCpusByFamily(DeviceBuilder.CpusCollection, families);
        }

        /// <summary>
        /// Filters the <paramref name="input" /> for CPUs and checks if they have one of the provided <paramref name="families" />.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="families">The families.</param>
        /// <returns>The CPUs from <paramref name="input" /> with any of the provided <paramref name="families" />.</returns>
        public static IEnumerable<ICpuBase> FilterCpusByFamily(IEnumerable<ICpuBase> input, params Guid[] families)
        {
            // Where rejects a null input at once, but IsCpu runs only when the result is
            // enumerated. A null or empty families array gives an empty sequence, not an error.
            return input.Where(cpu => IsCpu(cpu, families));
        }

        /// <summary>
        /// Determines whether the <paramref name="cpu" /> has any of the <paramref name="families" /> as its own family.
        /// </summary>
        /// <param name="cpu">The cpu.</param>
        /// <param name="families">The families.</param>
        /// <returns>
        /// <c>true</c> if the cpu has any of the <paramref name="families" />; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCpu(ICpuBase cpu, params Guid[] families)
        {
            // Null checks return false instead of throwing, so one null entry does not break a
            // whole filter pass.
            if (cpu == null || families == null)
            {
                return false;
            }

            // NX5110NJ and any subclass of it are never reported as CPUs, whatever their family or
            // target id.
            if (cpu is ShapeControllers.Modules.NX5110NJ)
            {
                return false;
            }

            // We need to check because PLM does not handle PlcLogics. Thus this query is also performed for gateway Cpus. There is already an issue
            // for PLM hence we go with this workaround
            return !string.IsNullOrEmpty(cpu.TargetId)
                   && families.Contains(cpu.Family);
        }

        /// <summary>
        /// Gets all CPUs for the provided <paramref name="families" /> and returns a <see cref="TargetCpuPair" />.
        /// </summary>
        /// <param name="families">The families.</param>
        /// <returns>CPUs with the provided <paramref name="families" /> as <see cref="TargetCpuPair" />.</returns>
        public static IEnumerable<TargetCpuPair> GetTargetCpuPairsByFamily(params Guid[] families)
        {
            // This is deferred like GetCpusByFamily, so ToTargetCpuPair runs for each CPU on every
            // enumeration.
            return GetCpusByFamily(families).Select(ToTargetCpuPair);
        }

        /// <summary>
        /// Converts the provided <paramref name="cpu" /> to a <see cref="TargetCpuPair" />.
        /// </summary>
        /// <param name="cpu">The cpu.</param>
        /// <returns>A <see cref="TargetCpuPair" /> for the provided <paramref name="cpu" />.</returns>
        public static TargetCpuPair ToTargetCpuPair(this ICpuBase cpu)
        {
            // Throws before any property of the cpu is read.
            cpu.RequireArgNotNull(nameof(cpu));
            // Every pair gets this same package version. Registration requires a value, and the
            // notes on AddNextoSetDefinition say the real one is read on device addition.
            var codeSysDefaultTargetPackageVersion = 40065;

            return new TargetCpuPair(cpu.Name, cpu.TargetId, cpu.DeviceId, codeSysDefaultTargetPackageVersion, cpu.TargetCpuFeatures);
        }

        /// <summary>
        /// Generic method provided for an easier <seealso cref="NextoVickie"/> definition building.
        /// Adds a new <see cref="NextoSet"/> definition using the effective version of the <paramref name="busDeviceId"/>.
        /// Use <see cref="AddNextoSetDefinition{TTag}(IVickieSetDefinitionBuilder,string,IEnumerable{TargetCpuPair})"/> in case a different version should be used.
        /// The PackageVersion of the target is irrelevant in this case since it will be read on device addition (plugin).
        /// Nevertheless it has to be provided since it is mandatory for the NextoSet registration.
        /// </summary>
        /// <typeparam name="TTag">Your <see cref="INextoTag"/> type which provides defined tags for your bus interface.</typeparam>
        /// <param name="builder">The NextoSet builder, <see cref="IVickieSetDefinitionBuilder"/>.</param>
        /// <param name="busDeviceId">For your bus device category N xyyy, x equals 4 for Next0 CPUs and y is reserved for a bus head identification so
        /// the Id may become, for example, 41110.</param>
        /// <param name="families">The families for which supported CPUs tags are to be listed.</param>
        public static void AddNextoSetDefinition<TTag>(IVickieSetDefinitionBuilder builder, string busDeviceId, params Guid[] families)
            where TTag : INextoTag, new()
        {
            // All arguments are validated before families is inspected, so the emptiness check
            // below never sees null.
            builder.RequireArgNotNull(nameof(builder));
            busDeviceId.RequireArgNotNullOrWhiteSpace(nameof(busDeviceId));
            families.RequireArgNotNull(nameof(families));

            // An empty families array would register a definition with no CPUs, so it is rejected
            // here. The pair overload still accepts an empty sequence.
            if (!families.Any())
            {
                throw new InvalidOperationException($"The argument {nameof(families)} must have at least one item, but it has no items.");
            }

            // The pairs are passed as a deferred query, so the CPU lookup happens whenever the
            // builder enumerates them.
            AddNextoSetDefinition<TTag>(builder, busDeviceId, GetTargetCpuPairsByFamily(families));
        }

        /// <summary>
        /// Generic method for an easier <seealso cref="NextoVickie"/> definition building.
        /// Provides a possibility of multiple target for one CPU. Adds a new <see cref="NextoSet"/> definition using the effective version of the <paramref name="busDeviceId"/>.
        /// The PackageVersion of the target is irrelevant in this case since it will be read on device addition (plugin).
        /// Nevertheless it has to be provided since it is mandatory for the NextoSet registration.
        /// </summary>
        /// <typeparam name="TTag">Your <see cref="INextoTag"/> type which provides defined tags for your bus interface.</typeparam>
        /// <param name="builder">The NextoSet builder, <see cref="IVickieSetDefinitionBuilder"/>.</param>
        /// <param name="busDeviceId">For your bus device category N xyyy, x equals 4 for Next0 CPUs and y is reserved for a bus head identification so
        /// the Id may become, for example, 41110.</param>
        /// <param name="targetCpuPairs">The pairs of CPUs targets and versions which are to be added to the NextoSet definition.</param>
        public static void AddNextoSetDefinition<TTag>(IVickieSetDefinitionBuilder builder, string busDeviceId, IEnumerable<TargetCpuPair> targetCpuPairs)
            where TTag : INextoTag, new()
        {
            builder.RequireArgNotNull(nameof(builder));
            busDeviceId.RequireArgNotNullOrWhiteSpace(nameof(busDeviceId));
            targetCpuPairs.RequireArgNotNull(nameof(targetCpuPairs));

            // Each registration creates a fresh TTag, which is why TTag carries the new()
            // constraint.
            builder.Add(busDeviceId, new TTag(), targetCpuPairs);
        }
    }
}
