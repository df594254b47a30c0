// Stand-in for the host platform: the exception that aborts an operation the user cancelled.
using System;

namespace _3S.ElreVia.Core
{
    public class CancelledByUserException : Exception
    {
        public CancelledByUserException()
            : base("Cancelled by user.")
        {
        }
    }
}
