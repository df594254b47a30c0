// Stand-in for the host platform: the editor view factories the component manager registered, in the order the
// plug-ins' factory selectors leave them.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.Frame
{
    public class ViewFactoryManager : IViewFactoryManager
    {
        public Guid GetDefaultEditorViewFactory(Type objectType, Type[] embeddedObjectTypes)
        {
            PlugInCache cache = ComponentManager.Singleton.PlugInCache;
            IList<Guid> factories = cache.GetTypesFast(typeof(IModelessEditorViewFactory).FullName)
                .Where(g => ComponentManager.Singleton.CreateInstance<IModelessEditorViewFactory>(g).AcceptsObjectType(objectType, embeddedObjectTypes))
                .ToList();
            foreach (Guid selector in cache.GetTypesFast(typeof(ICustomizedEditorViewFactorySelector).FullName))
                ComponentManager.Singleton.CreateInstance<ICustomizedEditorViewFactorySelector>(selector).EditEditorViewFactoryList(factories, objectType, embeddedObjectTypes);
            return factories.FirstOrDefault();
        }
    }
}
