using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CodeBase.Customization.Serializable;

namespace CodeBase.Customization
{
    /// <summary>
    /// Provides a wrapper for the OemTask object.
    /// </summary>
    public class Task : BaseTask, IWizardObject
    {
        private readonly SupportedLanguages _supportedLanguages;
        /// <summary>
        /// Kept alongside the base wrapper to reach task-only settings such as the default
        /// language.
        /// </summary>
        private OemTask _task;

        internal Task(OemTask task)
            : base(task)
        {
            _task = task;
            // Built from this wrapper, so language checks use this task's included and excluded
            // lists.
            _supportedLanguages = new SupportedLanguages(this);
        }

        /// <summary>
        /// Optional POU.
        /// </summary>
        public bool OptionalObject
        {
            get { return _task.Optional; }
        }

        /// <summary>
        /// Visible program name.
        /// </summary>
        public string VisibleProgramName
        {
            get { return _task.VisibleProgramName; }
        }

        /// <summary>
        /// Group string.
        /// </summary>
        public string GroupString
        {
            get { return _task.GroupString; }
        }

        /// <summary>
        /// Only Redundant project.
        /// </summary>
        public bool OnlyRedundantProject
        {
            get { return _task.OnlyRedundantProject; }
        }

        /// <summary>
        /// Only simple project.
        /// </summary>
        public bool OnlySimpleProject
        {
            get { return _task.OnlySimpleProject; }
        }

        /// <summary>
        /// Default language.
        /// </summary>
        public Guid? DefaultLanguage
        {
            get
            {
                // Null or empty means no default language; any other text must be a valid Guid or
                // FormatException is thrown.
                if (string.IsNullOrEmpty(_task.DefaultLanguage))
                {
                    return null;
                }

                return new Guid(_task.DefaultLanguage);
            }
        }

        /// <summary>
        /// Depends on POU.
        /// </summary>
        public string DependsOnProgram
        {
            get { return _task.DependsOnProgram; }
        }

        /// <summary>
        /// POU Comment.
        /// </summary>
        public string PouComment
        {
            get { return _task.PouComment; }
        }

        /// <summary>
        /// Included languages.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Implementation required by implemented interface.")]
        [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations", Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        public IncludedLanguage[] IncludedLanguages
        {
            get
            {
                if (_task.IncludedLanguages != null)
                {
                    // A new array of wrappers is built on every read; a missing list yields an
                    // empty array, never null.
                    return _task.IncludedLanguages.Select(lang => new IncludedLanguage(lang)).ToArray();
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
                if (_task.ExcludedLanguages != null)
                {
                    // A new array on each read; null in the customization becomes an empty array.
                    return _task.ExcludedLanguages.Select(lang => new ExcludedLanguage(lang)).ToArray();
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
            // Both controls are replaced together; the wizard reads them back through the
            // properties.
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
            // The check is delegated so tasks and programs share the same rules for included and
            // excluded languages.
            return _supportedLanguages.IsValidLanguage(language, redundantProject);
        }
    }
}
