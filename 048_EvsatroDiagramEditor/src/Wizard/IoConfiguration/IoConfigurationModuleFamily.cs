/*
 * Pairs a family name with a read-only collection of I/O module models. Neither argument may be
 * null, although the name may be empty.
 */
using System.Collections.Generic;
using CommunityToolkit.Diagnostics;
using NetExtensions;

namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    internal class IoConfigurationModuleFamily : IIoConfigurationModuleFamily
    {
        public IoConfigurationModuleFamily(string familyName, IEnumerable<IIoModuleModel> ioModules)
        {
            Guard.IsNotNull(familyName, nameof(familyName));
            Guard.IsNotNull(ioModules, nameof(ioModules));

            FamilyName = familyName;
            // Converted at construction, so a deferred query passed in is evaluated according to
            // ToReadOnlyCollection, not on each read.
            IoModules = ioModules.ToReadOnlyCollection();
        }

        /// <inheritdoc />
        public string FamilyName { get; }

        /// <inheritdoc />
        public IList<IIoModuleModel> IoModules { get; }
    }
}
