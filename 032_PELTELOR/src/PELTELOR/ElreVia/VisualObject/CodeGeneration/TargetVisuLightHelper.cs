using System;
using System.Collections;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// What a target with a reduced set of visualisation features supports, for TargetVisuLight and the checks that ask
	/// it. Written from its callers (TargetVisuLight, VisualObject, VisualElementTypeChecker, VisualObjectEventWatcher).
	/// </summary>
	internal static class TargetVisuLightHelper
	{
		/// <summary>The name of the element's kind, as the element lists and the target's settings name it.</summary>
		internal static string GetElementNameHelp(IVisualElem elem)
		{
			return elem != null ? elem.ElementName : null;
		}

		/// <summary>
		/// Whether a reduced target shows elements of the kind. No file names element kinds such a target lacks (its
		/// settings name only the element properties it lacks, see IsSupportedTargetVisuLightElementMember), so every
		/// named kind is taken as supported.
		/// </summary>
		internal static bool IsSupportedTargetVisuLightElement(string stElementName)
		{
			return !string.IsNullOrEmpty(stElementName);
		}

		/// <summary>
		/// Whether a reduced target supports the element's member: not where the target's table of unsupported
		/// properties lists the member's id for the element's kind. Without a table every member is supported.
		/// </summary>
		internal static bool IsSupportedTargetVisuLightElementMember(IVisualElem elem, long lId, bool bForPropertyView, Hashtable notSupported)
		{
			if (notSupported == null)
				return true;
			string stElementName = GetElementNameHelp(elem);
			IEnumerable ids = stElementName != null ? notSupported[stElementName] as IEnumerable : null;
			if (ids == null || ids is string)
				return true;
			foreach (object id in ids)
			{
				long lNotSupported;
				if (id != null && long.TryParse(Convert.ToString(id, System.Globalization.CultureInfo.InvariantCulture), out lNotSupported) && lNotSupported == lId)
					return false;
			}
			return true;
		}

		/// <summary>The reduced-target settings for the object; the flag says whether its application's target is such a target.</summary>
		internal static TargetVisuLight GetTargetVisuLight(IMetaObject mo, ref bool bTargetVisuLightOfApplication)
		{
			if (mo == null)
				return null;
			TargetVisuLight tvl = new TargetVisuLight(mo.ProjectHandle, mo.ObjectGuid);
			bTargetVisuLightOfApplication = tvl.IsTargetVisuLight();
			return tvl;
		}
	}
}
