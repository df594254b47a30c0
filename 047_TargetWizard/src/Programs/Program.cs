/*
 * Immutable record of one program entry: a required non-blank name, an optional flag, the IEC
 * languages it may be created in and its child programs, all fixed at construction and exposed
 * through read-only collections.
 */
using System.Collections.Generic;
using System.Diagnostics;

using CdsObjectsHelper.Pous;

using CommunityToolkit.Diagnostics;

using NetExtensions;

namespace TargetWizard.Programs
{
    [DebuggerDisplay("{" + nameof(Name) + "}: [{string.Join(\", \", " + nameof(IecLanguages) + ")}]")]
    class Program : IProgram
    {
        public Program(string name, bool isOptional, IEnumerable<IecLanguage> iecLanguages, IEnumerable<IProgram> childrenPrograms)
        {
            Guard.IsNotNullOrWhiteSpace(name);
            Guard.IsNotNull(iecLanguages);

            Name = name;
            IsOptional = isOptional;
            IecLanguages = iecLanguages.ToReadOnlyCollection();
            // A null childrenPrograms becomes an empty collection, so ChildrenPrograms is never
            // null, whereas a null iecLanguages is rejected by the guard above.
            ChildrenPrograms = (childrenPrograms ?? System.Array.Empty<IProgram>()).ToReadOnlyCollection();
        }

        public string Name { get; }

        public bool IsOptional { get; }

        public IList<IecLanguage> IecLanguages { get; }

        public IList<IProgram> ChildrenPrograms { get; }
    }
}
