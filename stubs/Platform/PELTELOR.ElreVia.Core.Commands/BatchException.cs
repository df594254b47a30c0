// Stand-in for the host platform: the errors a batch command raises for wrong arguments.
using System;

namespace PELTELOR.ElreVia.Core.Commands
{
    [Serializable]
    public class BatchException : Exception
    {
        public BatchException(string[] batchCommand, string message)
            : base(string.Join(" ", batchCommand ?? new string[0]) + ": " + message)
        {
            BatchCommand = batchCommand;
        }

        public string[] BatchCommand { get; }
    }

    [Serializable]
    public class BatchTooFewArgumentsException : BatchException
    {
        public BatchTooFewArgumentsException(string[] batchCommand, int nGiven, int nExpected)
            : base(batchCommand, string.Format("{0} arguments given, at least {1} expected", nGiven, nExpected))
        {
        }
    }

    [Serializable]
    public class BatchTooManyArgumentsException : BatchException
    {
        public BatchTooManyArgumentsException(string[] batchCommand, int nGiven, int nExpected)
            : base(batchCommand, string.Format("{0} arguments given, at most {1} expected", nGiven, nExpected))
        {
        }
    }
}
