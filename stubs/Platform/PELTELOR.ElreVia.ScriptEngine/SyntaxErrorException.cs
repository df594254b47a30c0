// Stand-in for the host platform: a script that does not compile, with its line and column.
using System;

namespace PELTELOR.ElreVia.ScriptEngine
{
    [Serializable]
    public class SyntaxErrorException : Exception
    {
        public SyntaxErrorException(string message, Exception innerException, int line, int column)
            : base(message, innerException)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }
    }
}
