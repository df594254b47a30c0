namespace Evsatro.Forms.Util.ParamLoader
{
    /// <summary>
    /// Class <see cref="Parameter"/>.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Gets or sets the parameter name identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the subelement name from the parameter.
        /// </summary>
        public string SubElementName { get; set; }
    }
}
