/*
 * Plain data for one POU entry of the customization, made only of auto-properties. Its strings and
 * language arrays stay null and its flags false unless a reader sets them.
 */
namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// A POU the project wizard creates.
    /// </summary>
    public class OemPou
    {
        public bool Optional { get; set; }

        public string ProgramName { get; set; }

        public string GroupString { get; set; }

        public bool OnlyRedundantProject { get; set; }

        public bool OnlySimpleProject { get; set; }

        public string DependsOnProgram { get; set; }

        public string PouComment { get; set; }

        public OemIncludedLanguage[] IncludedLanguages { get; set; }

        public OemExcludedLanguage[] ExcludedLanguages { get; set; }
    }
}
