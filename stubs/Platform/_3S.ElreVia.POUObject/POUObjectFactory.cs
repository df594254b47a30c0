// Stand-in for the host platform: the factory that places POUs below applications and folders.
// Factories that wrap it (PID control) create the object themselves and only tell this one that
// it was created; nothing more is kept for a POU here.
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.POUObject
{
    [TypeGuid("{39C4ED2B-903C-464c-9041-7DF4ECEE9609}")]
    public class POUObjectFactory : ObjectFactory, IObjectFactory2
    {
        public POUObjectFactory()
            : base("POU", typeof(POUObject), typeof(ApplicationObject.IApplicationObject), typeof(IFolderObject))
        {
        }

        public void ObjectCreated(int nProjectHandle, Guid guidObject, string[] stBatchArguments)
        {
        }
    }
}
