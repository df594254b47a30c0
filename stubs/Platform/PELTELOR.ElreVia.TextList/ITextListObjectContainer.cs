// Stand-in for the host platform: an object that holds several text lists (the enumerations' texts).
using System.Collections.Generic;

namespace PELTELOR.ElreVia.TextList
{
    public interface ITextListObjectContainer
    {
        IEnumerable<ITextListObjectImplementation> TextListObjectImplementations { get; }
    }
}
