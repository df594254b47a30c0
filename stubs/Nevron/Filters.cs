// Stand-in for the diagram library (Nevron.Filters): filters that pick nodes.
using System;
using System.Linq;
using Nevron.Dom;

namespace Nevron.Filters
{
    public interface INFilter
    {
        bool Filter(object obj);
    }

    public class NInstanceOfTypeFilter : INFilter
    {
        private readonly Type _type;

        public NInstanceOfTypeFilter(Type type)
        {
            _type = type;
        }

        public bool Filter(object obj) => obj != null && _type.IsInstanceOfType(obj);
    }

    public class NOrFilter : INFilter
    {
        private readonly INFilter[] _filters;

        public NOrFilter(INFilter[] filters)
        {
            _filters = filters;
        }

        public bool Filter(object obj) => _filters.Any(f => f.Filter(obj));
    }
}
