// Stand-in for the host platform: an application object, which the object manager holds like any object.
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ApplicationObject
{
    public class ApplicationObject : IApplicationObject
    {
        public IMetaObject MetaObject { get; set; }
    }
}
