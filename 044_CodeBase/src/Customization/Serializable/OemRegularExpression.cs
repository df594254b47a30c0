namespace CodeBase.Customization.Serializable
{
    /// <summary>
    /// The settings of the tasks whose names match an expression.
    /// </summary>
    public class OemRegularExpression : OemBaseTask
    {
        public string Expression { get; set; }

        public string MaximumInstances { get; set; }
    }
}
