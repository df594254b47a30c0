// Stand-in for the host platform: a plug-in's check, found by TypeGuid, of where an object may be
// placed; a provider that does not handle a case leaves it to the others.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectRelationshipCheckProvider
    {
        void CheckParentObjectAcceptance(int projectHandle, IObject obj, IObject parentObject, out bool handled, out bool acceptable);

        void CheckParentObjectAcceptance(int projectHandle, Type childObjectType, Type[] embeddedChildObjectTypes, IObject parentObject, int index, out bool handled, out bool acceptable);

        void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result);
    }
}
