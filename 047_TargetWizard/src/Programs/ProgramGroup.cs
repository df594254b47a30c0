/*
 * Immutable named group of programs with a required non-blank description and free-form
 * information text; the program sequence is stored as a read-only collection when the group is
 * built.
 */
using System.Collections.Generic;
using System.Diagnostics;

using CommunityToolkit.Diagnostics;

using NetExtensions;

namespace TargetWizard.Programs
{
    [DebuggerDisplay("{" + nameof(Description) + "}")]
    class ProgramGroup : IProgramGroup
    {
        public ProgramGroup(string description, IEnumerable<IProgram> programs, string information)
        {
            Guard.IsNotNullOrWhiteSpace(description);
            Guard.IsNotNull(programs);

            Description = description;
            // Information is not validated and may be null or empty.
            Information = information;
            Programs = programs.ToReadOnlyCollection();
        }

        public string Description { get; }

        public string Information { get; }

        public IList<IProgram> Programs { get; }
    }
}
