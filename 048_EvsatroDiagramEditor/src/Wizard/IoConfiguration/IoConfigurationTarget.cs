/*
 * Decides whether a device identification belongs to a given set of target device ids. It also
 * carries the I/O module families offered for those targets. Matching is delegated to a DeviceLook
 * built from the ids and a fixed device type.
 */
using System.Linq;
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using CodeObject;
using CommunityToolkit.Diagnostics;
using NetExtensions;

namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    internal class IoConfigurationTarget : IIoConfigurationTarget
    {
        private readonly DeviceLook targetsLook;

        public IoConfigurationTarget(IEnumerable<string> targetDeviceIds, IEnumerable<IIoConfigurationModuleFamily> moduleFamilies)
        {
            Guard.IsNotNull(targetDeviceIds, nameof(targetDeviceIds));
            Guard.IsNotNull(moduleFamilies, nameof(moduleFamilies));

            const int targetDeviceType = 4096;

            // ToArray sits inside the lambda, so the id sequence is enumerated again each time the
            // lambda runs, not once at construction.
            targetsLook = new DeviceLook(ident => Devicer.IsDevice(ident, targetDeviceType, targetDeviceIds.ToArray()));
            IoConfigurationModuleFamilies = moduleFamilies.ToReadOnlyCollection();
        }

        /// <inheritdoc />
        public IList<IIoConfigurationModuleFamily> IoConfigurationModuleFamilies { get; }

        /// <inheritdoc />
        public bool Match(IDeviceIdentification targetIdentification)
        {
            return targetsLook.IsDevice(targetIdentification);
        }
    }
}
