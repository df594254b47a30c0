// Stand-in for the host platform: the active profile names no version of the plug-in a type is asked of.
using System;

namespace PELTELOR.ElreVia.Core.Components
{
    public class MissingVersionConstraintException : Exception
    {
        public MissingVersionConstraintException(string message) : base(message)
        {
        }
    }
}
