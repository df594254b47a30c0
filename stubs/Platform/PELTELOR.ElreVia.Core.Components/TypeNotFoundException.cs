// Stand-in for the host platform: the component manager found no type for a guid.
using System;

namespace PELTELOR.ElreVia.Core.Components
{
    public class TypeNotFoundException : Exception
    {
        public TypeNotFoundException(string message) : base(message)
        {
        }
    }
}
