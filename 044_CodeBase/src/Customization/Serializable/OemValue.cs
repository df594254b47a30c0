namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// A customized value: its default and the accepted values ("1;5;10..20"; a single value is fixed).
    /// </summary>
    public class OemValue
    {
        public string Default { get; set; }

        public string Value { get; set; }
    }
}
