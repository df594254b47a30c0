namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// A language (implementation factory guid) not offered for a task or POU.
    /// </summary>
    public class OemExcludedLanguage
    {
        public bool OnlyRedundantProject { get; set; }

        public string Value { get; set; }
    }
}
