// Stand-in for the host platform: the object manager asks the plug-ins' relationship check providers
// (the registered classes of that interface, made once) whether a parent accepts an object of a type;
// the first provider that handles the case decides. The relationship checker, the device-add command
// and a move ask them before placing an object below a parent.
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        private List<IObjectRelationshipCheckProvider> _relationshipCheckProviders;

        /// <summary>The answer of the first provider that handles the case; null when none does.</summary>
        internal bool? ProvidersAcceptParentObject(int projectHandle, Type childObjectType, Type[] embeddedChildObjectTypes, IObject parentObject, int index)
        {
            if (_relationshipCheckProviders == null)
            {
                _relationshipCheckProviders = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IObjectRelationshipCheckProvider).FullName)
                    .Select(g => ComponentManager.Singleton.CreateInstance<IObjectRelationshipCheckProvider>(g)).ToList();
            }
            foreach (IObjectRelationshipCheckProvider provider in _relationshipCheckProviders)
            {
                provider.CheckParentObjectAcceptance(projectHandle, childObjectType, embeddedChildObjectTypes, parentObject, index, out bool handled, out bool acceptable);
                if (handled)
                    return acceptable;
            }
            return null;
        }

        /// <summary>Refuses, as the host does, to place the named object of the type below a parent a provider refuses it.</summary>
        internal void AssureProvidersAccept(int projectHandle, Type objectType, Type[] embeddedObjectTypes, Guid parentGuid, int index, string name)
        {
            MetaObjectStub parent = Get(projectHandle, parentGuid);
            if (ProvidersAcceptParentObject(projectHandle, objectType, embeddedObjectTypes, parent.Object, index) == false)
                throw new AddObjectConstraintException("The object " + name + " cannot be placed below " + parent.Name + ".");
        }
    }
}
