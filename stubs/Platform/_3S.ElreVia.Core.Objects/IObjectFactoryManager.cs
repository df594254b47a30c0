// Stand-in for the host platform: the registered object factories.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectFactoryManager
    {
        IObjectFactory[] Factories { get; }

        IObjectFactory GetFactory(Guid factoryGuid);

        IObjectFactory[] GetFactories(Type objectType);
    }
}
