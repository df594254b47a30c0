// Stand-in for the host platform: thrown when adding an object is refused (a handler of
// ObjectAdding cancelled it).
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class AddObjectConstraintException : InvalidOperationException
    {
        public AddObjectConstraintException(string message)
            : base(message)
        {
        }
    }
}
