using System;
using System.Collections.Generic;
using System.Linq;
using CodeBase.Guids;

namespace CodeBase.Customization
{
    /// <summary>
    /// The languages a task or POU may be written in: the included ones (every language when none is
    /// included) less the excluded ones. Entries marked for redundant projects count only there.
    /// </summary>
    internal class SupportedLanguages
    {
        private static readonly Guid[] AllLanguages =
        {
            ImplementationFactoryGuids.ILGuid,
            ImplementationFactoryGuids.SFCGuid,
            ImplementationFactoryGuids.STGuid,
            ImplementationFactoryGuids.CFCGuid,
            ImplementationFactoryGuids.PagedCFCGuid,
            ImplementationFactoryGuids.FBDGuid,
            ImplementationFactoryGuids.LDGuid,
        };

        private readonly IWizardObject _wizardObject;

        public SupportedLanguages(IWizardObject wizardObject)
        {
            _wizardObject = wizardObject;
        }

        public IEnumerable<Guid> this[bool redundantProject]
        {
            get
            {
                var included = _wizardObject.IncludedLanguages
                    .Where(lang => !lang.OnlyRedundantProject || redundantProject)
                    .Select(lang => lang.Value)
                    .ToArray();
                var excluded = _wizardObject.ExcludedLanguages
                    .Where(lang => !lang.OnlyRedundantProject || redundantProject)
                    .Select(lang => lang.Value);
                return (included.Length != 0 ? included : AllLanguages).Except(excluded).ToArray();
            }
        }

        public bool IsValidLanguage(Guid language, bool redundantProject)
        {
            return this[redundantProject].Contains(language);
        }
    }
}
