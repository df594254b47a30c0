using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.ApplicationObject;
using Evsatro.DiagramEditor.Plugin.ConfigAndConsumption;
using Evsatro.DiagramEditor.Plugin.BillMaterials;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin.Specials.CompactPlcs
{
    /// <summary>
    /// Mechanism to add or prevent nodes add in Project Structure.
    ///     <para>This class is loaded by CoDeSys on first use...</para>
    /// </summary>
    [TypeGuid("{098e0388-4299-4421-afc3-070a50c434e6}")]
    public class ObjectRelationshipCheckProvider : IObjectRelationshipCheckProvider
    {

        public void CheckParentObjectAcceptance(int projectHandle, IObject obj, IObject parentObject, out bool handled, out bool acceptable)
        {
            CheckParentObjectAcceptance(projectHandle, obj.GetType(), null, parentObject, -1, out handled, out acceptable);
        }

        /// <summary>
        /// This method is called as an answer to parent check request of CoDeSys.
        /// This allows wrapped object to decide if an action is acceptable.
        /// </summary>
        public void CheckParentObjectAcceptance(int projectHandle, Type childObjectType, Type[] embeddedChildObjectTypes, IObject parentObject, int index, out bool handled, out bool acceptable)
        {
            // Only bill-of-materials and config-and-consumption objects under an application on a
            // compact CPU are handled; anything else is passed back to other providers.
            if (!(parentObject is IApplicationObject) || (!typeof(BillMaterialsObject).IsAssignableFrom(childObjectType) && !typeof(ConfigAndConsumptionObject).IsAssignableFrom(childObjectType)) || !projectHandle.HasCompactCpu())
            {
                handled = false;
                acceptable = false;
                return;
            }

            handled = true;
            // Handled and refused: those objects cannot be added there.
            acceptable = false;
        }

        /// <summary>
        /// This method is called as an answer to parent check request of CoDeSys.
        /// This allows wrapped object to decide if an action is acceptable.
        /// </summary>
        public void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result)
        {
            // The full check runs with a null embedded-type list and index -1.
            CheckParentObjectAcceptance((int)obj.MetaObject.ProjectHandle, obj, parentObject, out handled, out bool acceptable);
            if (handled && acceptable)
            {
                result = 0;
                return;
            }
            // -1 covers both refused and unhandled cases.
            result = -1;
        }
    }
}
