/*
 * Wraps an optional IEC language as a selectable option with a localized display name. A null
 * language stands for the "do not create" choice. Two models are equal when their language values
 * match, whatever instance or display text they carry.
 */
using System;
using CdsObjectsHelper.Pous;
using TargetWizard.TargetPages.ProgramsWizardPage.Strings;

namespace TargetWizard.TargetPages.ProgramsWizardPage.ProgramModels
{
    internal class IecLanguageModel : IIecLanguageModel, IEquatable<IIecLanguageModel>
    {
     
        public IecLanguageModel(IecLanguage? language)
        {
            Language = language;
        }

        public IecLanguage? Language { get; }

        
        /// <summary>
        /// Enum values not listed here fall to the discard arm and show as an empty string.
        /// </summary>
        public string DisplayName =>
            Language switch
            {
                null => Strings.Strings.LangDoNotCreate,
                IecLanguage.LD => Strings.Strings.LangLD,
                IecLanguage.ST => Strings.Strings.LangST,
                IecLanguage.CFC => Strings.Strings.LangCFC,
                IecLanguage.PagedCFC => Strings.Strings.LangPagedCFC,
                IecLanguage.IL => Strings.Strings.LangIL,
                IecLanguage.SFC => Strings.Strings.LangSFC,
                IecLanguage.FBD => Strings.Strings.LangFBD,
                _ =>  string.Empty
            };

        /// <summary>
        /// Compares only Language. A null other yields a null language on the right, so a "do not
        /// create" model (null Language) counts as equal to null.
        /// </summary>
        public bool Equals(IIecLanguageModel? other) => this.Language == other?.Language;

        public override bool Equals(object? obj) => obj is IIecLanguageModel o && Equals(o);

        /// <summary>
        /// DisplayName follows from Language alone, so models that are equal under Equals also get
        /// the same hash.
        /// </summary>
        public override int GetHashCode() => (this.Language, this.DisplayName).GetHashCode();
    }
}
