/*
 * Picks CPU descriptions by family guid and turns them into TargetCpuPair entries, which it
 * registers on a set-definition builder. GetCpusByFamily applies FilterCpusByFamily and IsCpu to
 * DeviceBuilder.CpusCollection, GetTargetCpuPairsByFamily maps each match through ToTargetCpuPair,
 * and AddNextoSetDefinition hands the pairs to the builder together with a new TTag. The LINQ
 * queries are deferred, so the CPU collection is read only when the sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetExtensions;
using NextoSet;
using NextoVickie;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.VickieDevices
{
    public static class VickieDeviceHelper
    {
        public static IEnumerable<ICpuBase> GetCpusByFamily(params Guid[] families)
        {
            return FilterCpusByFamily(DeviceBuilder.CpusCollection, families);
        }
        /// <summary>
        /// Returns CPUs belonging to the specified families.
        /// </summary>
        public static IEnumerable<ICpuBase> FilterCpusByFamily(IEnumerable<ICpuBase> input, params Guid[] families)
        {
            return input.Where(cpu => IsCpu(cpu, families));
        }

        /// <summary>
        /// Returns true if cpu is not null, belongs to a Evsatro.Devices family and
        /// belongs to one of the families.
        /// NX5110NJ is never a Cpu and always returns false even if its families match.
        /// </summary>
        public static bool IsCpu(ICpuBase cpu, params Guid[] families)
        {
            // A null families array yields false rather than an exception, so FilterCpusByFamily
            // then returns an empty sequence.
            if (cpu == null || families == null)
                return false;

            // This type is excluded whatever its TargetId and family are.
            if (cpu is NX5110NJ)
                return false;

            // A CPU with a null or empty TargetId never matches. Family matching is exact guid
            // membership, so an empty families array matches nothing.
            return !string.IsNullOrEmpty(cpu.TargetId) && families.Contains(cpu.Family);
        }

        public static IEnumerable<TargetCpuPair> GetTargetCpuPairsByFamily(params Guid[] families)
        {
            return GetCpusByFamily(families).Select(ToTargetCpuPair);
        }

        public static TargetCpuPair ToTargetCpuPair(ICpuBase cpu)
        {
            Contracts.RequireArgNotNull(cpu, "cpu");

            // Every pair gets this same value whatever the CPU.
            const int directAccessSize = 40065;
            return new TargetCpuPair(cpu.Name, cpu.TargetId, cpu.DeviceId, directAccessSize, cpu.TargetCpuFeatures);
        }

        public static void AddNextoSetDefinition<TTag>(IVickieSetDefinitionBuilder builder, string busDeviceId, params Guid[] families) where TTag: INextoTag, new()
        {
            Contracts.RequireArgNotNull(builder, "builder");
            Contracts.RequireArgNotNullOrWhiteSpace(busDeviceId, "busDeviceId");
            Contracts.RequireArgNotNull(families, "families");

            // Rejects an empty array explicitly; passed on, it would only produce an empty set of
            // pairs.
            if (families.Length == 0)
                throw new InvalidOperationException("The argument families must have at least one item, but it has no items.");

            AddNextoSetDefinition<TTag>(builder, busDeviceId, GetTargetCpuPairsByFamily(families));
        }

        public static void AddNextoSetDefinition<TTag>(IVickieSetDefinitionBuilder builder, string busDeviceId, IEnumerable<TargetCpuPair> targetCpuPairs) where TTag: INextoTag, new()
        {
            Contracts.RequireArgNotNull(builder, "builder");
            Contracts.RequireArgNotNullOrWhiteSpace(busDeviceId, "busDeviceId");
            Contracts.RequireArgNotNull(targetCpuPairs, "targetCpuPairs");

            // A fresh TTag per call, which is why the new() constraint is required.
            builder.Add(busDeviceId, new TTag(), targetCpuPairs);
        }
    }
}
