/*
 * Enforces application placement rules: a PLC logic object may hold at most one application, and
 * an application may not hold another application. Both overloads share the type-based check, and
 * relationship checks are never handled here.
 */
using System;
using System.Linq;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.PlcLogicObject;
using static Evsatro.DiagramEditor.AP;
using CodeBase.Extensions;
using CodeBase.Helpers;


namespace Evsatro.DiagramEditor
{
    [TypeGuid("{4d328d8a-1bb8-41f0-835c-fde7b7e16de3}")]
    public class ObjectRelationshipCheckProviderForMasterTool : IObjectRelationshipCheckProvider
    {
        /// <summary>
        /// Forwards the object's runtime type, with no embedded types and index -1, to the
        /// type-based overload.
        /// </summary>
        public void CheckParentObjectAcceptance(
            int projectHandle,
            IObject obj,
            IObject parentObject,
            out bool handled,
            out bool acceptable)
        {
            CheckParentObjectAcceptance(
                projectHandle,
                obj.GetType(),
                null,
                parentObject,
                -1,
                out handled,
                out acceptable);
        }

        public void CheckParentObjectAcceptance(
            int projectHandle,
            Type childObjectType,
            Type[] embeddedChildObjectTypes,
            IObject parentObject,
            int index,
            out bool handled,
            out bool acceptable)
        {
            // Vetoes a second application: the stubs of the parent's sub-objects are searched for
            // applications, and any hit rejects the new child; with none found the check falls
            // through as undecided.
            if (parentObject is IPlcLogicObject && typeof(IApplicationObject).IsAssignableFrom(childObjectType))
            {
                if (Deps.ObjectMgr.GetAllObjectsAsStub<IApplicationObject>(projectHandle, parentObject.MetaObject.SubObjectGuids).Any())
                {
                    handled = true;
                    acceptable = false;
                    return;
                }
            }
            else if (parentObject is IApplicationObject && typeof(IApplicationObject).IsAssignableFrom(childObjectType))
            {
                handled = true;
                acceptable = false;
                return;
            }

            // Reached only when neither rule vetoed, leaving the decision to other providers.
            handled = false;
            acceptable = false;
        }

        /// <summary>
        /// Never handles relationship checks, so the result stays 0.
        /// </summary>
        public void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result)
        {
            handled = false;
            result = 0;
        }
    }
}
