// Stand-in for the host platform: thrown when a watch is asked for a variable reference that names
// no variable.
using System;

namespace _3S.ElreVia.Core.Online
{
    public class InvalidVarRefException : Exception
    {
        public InvalidVarRefException(string message)
            : base(message)
        {
        }
    }
}
