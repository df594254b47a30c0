using System;

namespace Utility.Xml.Exceptions
{
    /// <summary>
    /// The wizard XML holds a value (or lacks an element) the code cannot work with.
    /// </summary>
    public class UnexpectedValueException : Exception
    {
        public UnexpectedValueException()
            : base(TargetWizard.Strings.UnexpectedValue)
        {
        }

        public UnexpectedValueException(string name)
            : base(TargetWizard.Strings.UnexpectedValue + " " + name)
        {
        }
    }
}
