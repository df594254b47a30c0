// Stand-in for the host platform: an action of a POU (ST until another implementation is set) and
// the factory that places actions below POUs.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.ImplementationObject;

namespace _3S.ElreVia.ActionObject
{
    [TypeGuid("{8ac092e5-3128-4e26-9e7e-11016c6684f2}")]
    public class ActionObject : IActionObject2
    {
        public IMetaObject MetaObject { get; set; }

        public IObject Implementation { get; private set; } = new STObject.STImplementationObject();

        public void SetImplementation(IImplementationObject implementation)
        {
            Implementation = implementation;
        }
    }

    [TypeGuid("{00393DE5-D8B3-4ff3-845F-37AAB59A22C5}")]
    public class ActionObjectFactory : ObjectFactory
    {
        public ActionObjectFactory()
            : base("Action", typeof(ActionObject), typeof(POUObject.IPOUObject))
        {
        }
    }
}
