using System;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Where a visualisation may stand in the project: written from its caller, the visual object,
    /// which answers the object manager's parent and child questions through it. A visualisation
    /// stands at the project's top (the POUs), in a folder or below an application; it holds no
    /// objects below itself.
    /// </summary>
    internal static class Relationships
    {
        /// <summary>No object goes below a visualisation.</summary>
        public static bool AcceptsChildObject(Type childObjectType)
        {
            return false;
        }

        /// <summary>The project's top (no parent), a folder or an application.</summary>
        public static bool AcceptsParentObject(IObject parentObject)
        {
            return parentObject == null || parentObject is IFolderObject || parentObject is IApplicationObject;
        }

        /// <summary>0 where the parent and every child are accepted, -1 otherwise.</summary>
        public static int CheckRelationships(IObject parentObject, IObject[] childObjects, Type objectType)
        {
            if (!AcceptsParentObject(parentObject))
            {
                return -1;
            }
            if (childObjects != null)
            {
                foreach (IObject child in childObjects)
                {
                    if (child != null && !AcceptsChildObject(child.GetType()))
                    {
                        return -1;
                    }
                }
            }
            return 0;
        }
    }
}
