using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CodeBase.Customization.Serializable;
using CodeBase.Extensions;

namespace CodeBase.Customization
{
    /// <summary>
    /// Provides a wrapper for the OemPou object.
    /// </summary>
    public class Pou : IWizardObject
    {
        private readonly SupportedLanguages _supportedLanguages;
        private readonly OemPou _pou;

        public Pou(OemPou pou)
        {
            _pou = pou;
            // Built from this wrapper, so language support reflects the included and excluded
            // language properties.
            _supportedLanguages = new SupportedLanguages(this);
        }

        /// <summary>
        /// Optional POU.
        /// </summary>
        public bool OptionalObject
        {
            get { return _pou.Optional; }
        }

        /// <summary>
        /// Program name.
        /// </summary>
        public string ProgramName
        {
            get { return _pou.ProgramName; }
        }

        /// <summary>
        /// Group string.
        /// </summary>
        public string GroupString
        {
            get { return _pou.GroupString; }
        }

        /// <summary>
        /// Only Redundant project.
        /// </summary>
        public bool OnlyRedundantProject
        {
            get { return _pou.OnlyRedundantProject; }
        }

        /// <summary>
        /// Only simple project.
        /// </summary>
        public bool OnlySimpleProject
        {
            get { return _pou.OnlySimpleProject; }
        }

        /// <summary>
        /// Depends on POU.
        /// </summary>
        public string DependsOnProgram
        {
            get { return _pou.DependsOnProgram; }
        }

        /// <summary>
        /// POU Comment.
        /// </summary>
        public string PouComment
        {
            get { return _pou.PouComment; }
        }

        /// <summary>
        /// Included languages.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        public IncludedLanguage[] IncludedLanguages
        {
            get
            {
                if (_pou.IncludedLanguages != null)
                {
                    // A new array of wrappers is built on every read; a missing list yields an
                    // empty array, never null.
                    return _pou.IncludedLanguages.Select(lang => new IncludedLanguage(lang)).ToArray();
                }

                return new IncludedLanguage[0];
            }
        }

        /// <summary>
        /// Excluded languages.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        public ExcludedLanguage[] ExcludedLanguages
        {
            get
            {
                if (_pou.ExcludedLanguages != null)
                {
                    // A new array on each read; null in the customization becomes an empty array.
                    return _pou.ExcludedLanguages.Select(lang => new ExcludedLanguage(lang)).ToArray();
                }

                return new ExcludedLanguage[0];
            }
        }

        /// <summary>
        /// The label related to this POU.
        /// </summary>
        public System.Windows.Forms.Label LabelControl { get; private set; }

        /// <summary>
        /// The combo box related to this POU.
        /// </summary>
        public System.Windows.Forms.ComboBox LanguageControl { get; private set; }

        /// <summary>
        /// Sets the controls used on the wizard.
        /// </summary>
        /// <param name="labelControl">The label.</param>
        /// <param name="comboControl">The combo box.</param>
        public void SetControls(System.Windows.Forms.Label labelControl, System.Windows.Forms.ComboBox comboControl)
        {
            // Both controls are replaced together; passing null detaches them.
            LanguageControl = comboControl;
            LabelControl = labelControl;
        }

        /// <summary>
        /// Gets the accepted languages.
        /// </summary>
        /// <param name="redundantProject">Accepted languages for an redundant project.</param>
        /// <returns>Language identifiers.</returns>
        public IEnumerable<Guid> GetLanguages(bool redundantProject)
        {
            // Indexed by whether the project is redundant, since some languages apply only to
            // redundant projects.
            return _supportedLanguages[redundantProject];
        }

        /// <summary>
        /// Validate the language for this POU.
        /// </summary>
        /// <param name="language">Language.</param>
        /// <param name="redundantProject">Redundant project language spec.</param>
        /// <returns>True if the language is different from the excluded ones and not equal as any included language.</returns>
        public bool IsValidLanguage(Guid language, bool redundantProject)
        {
            return _supportedLanguages.IsValidLanguage(language, redundantProject);
        }
    }
}
