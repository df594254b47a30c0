/*
 * Service returning the IEC languages allowed for cyclic POUs, read from the injected
 * IIecLanguages on every call; the parameterless constructor chains to the injecting one.
 */
using System.Collections.Generic;

using CdsObjectsHelper.Pous;

using CommunityToolkit.Diagnostics;

using _3S.ElreVia.Core.Components;

namespace TargetWizard.Programs.Services
{
    [TypeGuid("{6B452A7D-74E2-42ED-889E-FC076E6EF53A}")]
    class GetIecLanguages : IGetIecLanguages
    {
        private readonly IIecLanguages iecLanguages;

        public GetIecLanguages()
            : this(AP.Deps.IecLanguages)
        { }

        public GetIecLanguages(IIecLanguages iecLanguages)
        {
            Guard.IsNotNull(iecLanguages);

            this.iecLanguages = iecLanguages;
        }

        public IList<IecLanguage> Execute() => iecLanguages.LanguagesToCyclicPous;
    }
}
