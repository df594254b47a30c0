// Stand-in for the host platform: the factory that places POUs below applications and folders.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.POUObject
{
    [TypeGuid("{39C4ED2B-903C-464c-9041-7DF4ECEE9609}")]
    public class POUObjectFactory : ObjectFactory
    {
        public POUObjectFactory()
            : base("POU", typeof(POUObject), typeof(ApplicationObject.IApplicationObject), typeof(IFolderObject))
        {
        }
    }
}
