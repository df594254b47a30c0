/*
 * Finds the I/O module families for a target device. The targets come from every provider that
 * Deps can create. They are built once, lazily, on first use. Each result is cached per device
 * identification through a DeviceIdentificationEqualityComparer. A device that no target matches
 * yields an empty sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using CodeBase;
using CodeObject;
using NetExtensions;
using static Evsatro.DiagramEditor.AP;

namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    [TypeGuid("{430545CC-50F3-47BB-99E4-997BC0CC0990}")]
    [SystemInterface("IIoConfigurationManager")]
    public class IoConfigurationManager : IIoConfigurationManager
    {
        /// <summary>
        /// Deferred so providers are only created when the first family lookup happens. After that
        /// the same array is reused.
        /// </summary>
        private readonly Lazy<IIoConfigurationTarget[]> lazyIoConfigTargets;
        /// <summary>
        /// Keyed with a custom comparer so identifications that compare equal by their contents
        /// share one entry.
        /// </summary>
        private readonly Dictionary<IDeviceIdentification, IIoConfigurationTarget> targetsCache;

        public IoConfigurationManager()
        {
            var equalityComparer = new DeviceIdentificationEqualityComparer();
            lazyIoConfigTargets = new Lazy<IIoConfigurationTarget[]>(GetIoConfigurationTargets);
            targetsCache = new Dictionary<IDeviceIdentification, IIoConfigurationTarget>(equalityComparer);
        }

        /// <inheritdoc />
        public IEnumerable<IIoConfigurationModuleFamily> GetIoConfigurationModuleFamilies(IDeviceIdentification targetIdentification)
        {
            // GetIoConfigurationTarget is passed as the creator for identifications not already in
            // targetsCache.
            var ioConfigTarget = targetsCache.GetValueOrCreate(targetIdentification, GetIoConfigurationTarget);
            // A null target, meaning no match, becomes an empty sequence, so callers never receive
            // null.
            return ioConfigTarget?.IoConfigurationModuleFamilies ?? Enumerable.Empty<IIoConfigurationModuleFamily>();
        }

        private static IIoConfigurationTarget[] GetIoConfigurationTargets()
        {
            // Calls GetIoConfigurationTarget on each provider and keeps only the results; the
            // anonymous pair is dropped by the second Select.
            return Deps.TryCreateIoConfigurationTargetProviders()
                .Select(provider => new { provider, ioConfigTarget = provider.GetIoConfigurationTarget() })
                .Select(a => a.ioConfigTarget)
                .ToArray();
        }

        private IIoConfigurationTarget GetIoConfigurationTarget(IDeviceIdentification targetIdentification)
        {
            // Targets are checked in provider order, and the first match wins.
            foreach (var ioConfigTarget in lazyIoConfigTargets.Value)
            {
                if (ioConfigTarget.Match(targetIdentification))
                {
                    return ioConfigTarget;
                }
            }

            return null;
        }
    }
}
