/*
 * Adds to the common task settings the same selection and language rules that a POU entry carries,
 * plus a visible program name and a default language. It holds data only and has no logic.
 */
namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// A task the project wizard creates, with the program it calls.
    /// </summary>
    public class OemTask : OemBaseTask
    {
        public bool Optional { get; set; }

        public string VisibleProgramName { get; set; }

        public string GroupString { get; set; }

        public bool OnlyRedundantProject { get; set; }

        public bool OnlySimpleProject { get; set; }

        public string DefaultLanguage { get; set; }

        public string DependsOnProgram { get; set; }

        public string PouComment { get; set; }

        public OemIncludedLanguage[] IncludedLanguages { get; set; }

        public OemExcludedLanguage[] ExcludedLanguages { get; set; }
    }
}
