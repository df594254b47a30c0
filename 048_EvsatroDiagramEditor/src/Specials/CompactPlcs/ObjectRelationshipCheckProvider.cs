/*
 * Rejects placing bill-of-materials or config-and-consumption objects under an application object
 * once the project has a compact CPU. The object-based overload forwards to the type-based check
 * with no embedded types and index -1, and CheckRelationships turns the handled/acceptable pair
 * into an integer result.
 */
using System;
using Evsatro.DiagramEditor.BillMaterials;
using Evsatro.DiagramEditor.ConfigAndConsumption;
using Evsatro.Devices;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.ApplicationObject;

namespace Evsatro.DiagramEditor.Specials.CompactPlcs
{
	[TypeGuid("{098e0388-4299-4421-afc3-070a50c434e6}")]
	public class ObjectRelationshipCheckProvider : IObjectRelationshipCheckProvider
	{
		public void CheckParentObjectAcceptance(int projectHandle, IObject obj, IObject parentObject, out bool handled, out bool acceptable)
		{
			CheckParentObjectAcceptance(projectHandle, obj.GetType(), null, parentObject, -1, out handled, out acceptable);
		}

		public void CheckParentObjectAcceptance(int projectHandle, Type childObjectType, Type[] embeddedChildObjectTypes, IObject parentObject, int index, out bool handled, out bool acceptable)
		{
			if (parentObject is IApplicationObject &&
				(typeof(BillMaterialsObject).IsAssignableFrom(childObjectType) || typeof(ConfigAndConsumptionObject).IsAssignableFrom(childObjectType)) &&
				CompactPlcHelper.HasCompactCpu(projectHandle))
			{
				// Reporting handled with acceptable false is what blocks the placement. The
				// embedded types and the index play no part in the decision.
				handled = true;
				acceptable = false;
			}
			else
			{
				handled = false;
				acceptable = false;
			}
		}

		public void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result)
		{
			CheckParentObjectAcceptance(obj.MetaObject.ProjectHandle, obj, parentObject, out handled, out var parentAcceptable);
			// Result is 0 only when the pair was both handled and accepted. An unhandled or
			// rejected pair gives -1.
			if (handled && parentAcceptable)
				result = 0;
			else
				result = -1;
		}
	}
}
