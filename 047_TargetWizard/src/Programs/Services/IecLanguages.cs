/*
 * Fixed language sets for POU creation: cyclic POUs may use every IecLanguage value except STOnly,
 * start POUs the same minus CFC, and StLanguages holds ST alone. Enum.GetValues returns the values
 * sorted by value, which fixes the order of these lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CdsObjectsHelper.Pous;

using NetExtensions;

using _3S.ElreVia.Core.Components;

namespace TargetWizard.Programs.Services
{
    [TypeGuid("{FEAEC647-FC6E-443B-AB55-59F87E2D10F8}")]
    class IecLanguages : IIecLanguages
    {
        public IecLanguages()
        {
            var allNonStOnlyIecLanguages = Enum.GetValues(typeof(IecLanguage)).Cast<IecLanguage>().Except(new[] { IecLanguage.STOnly }).ToList();
            var iecLanguagesOptOutStart = new[] { IecLanguage.CFC };

            LanguagesToCyclicPous = allNonStOnlyIecLanguages.ToReadOnlyCollection();
            LanguagesToStartPous = allNonStOnlyIecLanguages.Except(iecLanguagesOptOutStart).ToReadOnlyCollection();
            StLanguages = new[] { IecLanguage.ST }.ToReadOnlyCollection();
        }


        public IList<IecLanguage> LanguagesToStartPous { get; }

        public IList<IecLanguage> LanguagesToCyclicPous { get; }

        public IList<IecLanguage> StLanguages { get; }
    }
}
