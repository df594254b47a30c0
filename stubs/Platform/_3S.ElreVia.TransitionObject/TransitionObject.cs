// Stand-in for the host platform: a transition of an SFC POU (an ST condition until another
// implementation is set) and the factory that places transitions below POUs.
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.ImplementationObject;

namespace _3S.ElreVia.TransitionObject
{
    [TypeGuid("{a10c6218-cb94-436f-91c6-e1652575253d}")]
    public class TransitionObject : ITransitionObject2
    {
        public IMetaObject MetaObject { get; set; }

        public IObject Implementation { get; private set; } = new STObject.STImplementationObject();

        public void SetImplementation(IImplementationObject implementation)
        {
            Implementation = implementation;
        }
    }

    [TypeGuid("{49F5A79E-8F4C-4bb7-9D1E-B78C0AA7A4F8}")]
    public class TransitionObjectFactory : ObjectFactory
    {
        public TransitionObjectFactory()
            : base("Transition", typeof(TransitionObject), typeof(POUObject.IPOUObject))
        {
        }
    }
}
