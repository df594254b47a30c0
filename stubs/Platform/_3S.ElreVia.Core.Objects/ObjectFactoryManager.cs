// Stand-in for the host platform: the object factories registered with the component manager, one
// instance of each, made when first asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Objects
{
    public class ObjectFactoryManager : IObjectFactoryManager
    {
        private readonly Dictionary<Guid, IObjectFactory> _factories = new Dictionary<Guid, IObjectFactory>();

        public IObjectFactory[] Factories
        {
            get
            {
                return ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IObjectFactory).FullName)
                    .Select(GetFactory).Where(f => f != null).ToArray();
            }
        }

        public IObjectFactory GetFactory(Guid factoryGuid)
        {
            IObjectFactory factory;
            if (!_factories.TryGetValue(factoryGuid, out factory))
            {
                if (!ComponentManager.Singleton.InstanceFactory.TryCreateInstance(factoryGuid, out factory))
                    return null;
                _factories[factoryGuid] = factory;
            }
            return factory;
        }

        /// <summary>The factories whose objects are of the given type (or derive from it).</summary>
        public IObjectFactory[] GetFactories(Type objectType)
        {
            return Factories.Where(f => f.ObjectType != null && objectType.IsAssignableFrom(f.ObjectType)).ToArray();
        }
    }
}
