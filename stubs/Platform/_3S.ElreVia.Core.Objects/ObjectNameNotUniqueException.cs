// Stand-in for the host platform: thrown when an object is given a name another object below the same parent has.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class ObjectNameNotUniqueException : Exception
    {
        public ObjectNameNotUniqueException(string name) : base("An object named " + name + " exists already.")
        {
        }
    }
}
