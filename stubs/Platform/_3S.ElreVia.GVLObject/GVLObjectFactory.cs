// Stand-in for the host platform: the factory of global variable lists (its type guid was chosen
// for this stand-in).
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.GVLObject
{
    [TypeGuid("{6d3a1c52-9e47-4b8f-a0d1-3c5e7f9b2a64}")]
    public class GVLObjectFactory : ObjectFactory
    {
        public GVLObjectFactory()
            : base("GVL", typeof(GVLObject), typeof(ApplicationObject.IApplicationObject), typeof(IFolderObject))
        {
        }
    }
}
