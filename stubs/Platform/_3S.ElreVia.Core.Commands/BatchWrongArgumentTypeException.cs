// Stand-in for the host platform: a batch command's argument has the wrong type.
using System;

namespace _3S.ElreVia.Core.Commands
{
    public class BatchWrongArgumentTypeException : Exception
    {
        public BatchWrongArgumentTypeException(string[] batchCommand, int argumentIndex, string expectedType)
            : base(string.Format("Argument {0} of {1} must be of type {2}.", argumentIndex, string.Join(" ", batchCommand), expectedType))
        {
        }
    }
}
