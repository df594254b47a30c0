// Stand-in for the host platform: a batch command got more arguments than it takes.
using System;

namespace _3S.ElreVia.Core.Commands
{
    public class BatchTooManyArgumentsException : Exception
    {
        public BatchTooManyArgumentsException(string[] batchCommand, int given, int expected)
            : base(string.Format("{0} takes {2} arguments, {1} given.", string.Join(" ", batchCommand), given, expected))
        {
        }
    }
}
