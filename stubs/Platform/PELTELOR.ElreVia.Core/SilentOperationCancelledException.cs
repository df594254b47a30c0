// Stand-in for the host platform: an operation cancelled where the user was asked already, so no message follows.
using System;

namespace PELTELOR.ElreVia.Core
{
    public class SilentOperationCancelledException : Exception
    {
        public SilentOperationCancelledException(Exception innerException)
            : base(innerException?.Message, innerException)
        {
        }
    }
}
