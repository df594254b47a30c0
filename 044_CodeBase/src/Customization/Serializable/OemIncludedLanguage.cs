namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// A language (implementation factory guid) offered for a task or POU.
    /// </summary>
    public class OemIncludedLanguage
    {
        public bool OnlyRedundantProject { get; set; }

        public string Value { get; set; }
    }
}
