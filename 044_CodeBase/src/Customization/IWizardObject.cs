/*
 * Describes a task or POU that the new-project wizard offers. Oem builds these from a profile's
 * task pages, and SupportedLanguages reads their included and excluded languages to work out which
 * ones may be chosen.
 */
using System;
using System.Collections.Generic;

namespace CodeBase.Customization
{
    /// <summary>
    /// A task or POU the project wizard offers, with the languages it may be written in.
    /// </summary>
    public interface IWizardObject
    {
        bool OptionalObject { get; }

        string ProgramName { get; }

        string GroupString { get; }

        bool OnlyRedundantProject { get; }

        bool OnlySimpleProject { get; }

        string DependsOnProgram { get; }

        string PouComment { get; }

        /// <summary>
        /// When this array is empty, SupportedLanguages offers every language less the excluded
        /// ones. It must not be null, because that class enumerates it.
        /// </summary>
        IncludedLanguage[] IncludedLanguages { get; }

        ExcludedLanguage[] ExcludedLanguages { get; }

        System.Windows.Forms.Label LabelControl { get; }

        System.Windows.Forms.ComboBox LanguageControl { get; }

        void SetControls(System.Windows.Forms.Label labelControl, System.Windows.Forms.ComboBox comboControl);

        IEnumerable<Guid> GetLanguages(bool redundantProject);

        bool IsValidLanguage(Guid language, bool redundantProject);
    }
}
