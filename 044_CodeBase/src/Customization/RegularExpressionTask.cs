using CodeBase.Customization.Serializable;
using System.Text.RegularExpressions;

namespace CodeBase.Customization
{
    /// <summary>
    /// Provides a wrapper for the OemRegularExpression object.
    /// </summary>
    public class RegularExpressionTask : BaseTask
    {
        private OemRegularExpression _regex;
        private Regex _expression;

        internal RegularExpressionTask(OemRegularExpression regex)
            : base(regex)
        {
            _regex = regex;
            // The expression is compiled once here; an invalid pattern throws from the
            // constructor.
            _expression = new Regex(_regex.Expression);
        }

        /// <summary>
        /// Regex value for the behavior.
        /// </summary>
        public Regex Expression
        {
            get { return _expression; }
        }

        /// <summary>
        /// At most this number of instances of a POU can use this task behavior.
        /// </summary>
        public int MaximumInstances
        {
            // A missing or non-numeric count gives 0.
            get => int.TryParse(_regex.MaximumInstances, out int result) ? result : default;
        }
    }
}
