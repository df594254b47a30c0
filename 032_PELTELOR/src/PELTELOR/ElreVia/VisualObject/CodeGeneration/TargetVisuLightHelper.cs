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

		/// <summary>The namespace of the light programs' GUIDs, which derive from it, the manager and the program's name.</summary>
		private static readonly Guid s_gdLightProgramNamespace = new Guid("{76045FBD-4DCA-4809-8FB0-6DD2A6480ADA}");

		/// <summary>
		/// The program of a light target's visualisation manager, in place of the standard lists a full target gets
		/// (written from its callers: the manager's standard and before-compile language models): a pragma of code
		/// lines, one per text list and image pool the manager's application uses (its kind and name), which the light
		/// target loads as the manager's external objects. The before-compile model gets its own program.
		/// </summary>
		internal static void GenerateVisuPrgForTargetVisuLight(string stMessageGuidPragma, LanguageModelHelper lmHelp, IMetaObject moVisuManager, System.Collections.Generic.IEnumerable<IMetaObjectStub> imagePoolsAndTextLists, bool bBeforeCompile)
		{
			if (lmHelp == null)
				throw new ArgumentNullException("lmHelp");
			if (moVisuManager == null)
				throw new ArgumentNullException("moVisuManager");
			System.Text.StringBuilder lines = new System.Text.StringBuilder();
			foreach (IMetaObjectStub mos in imagePoolsAndTextLists)
			{
				if (typeof(PELTELOR.ElreVia.TextList.ITextListObject).IsAssignableFrom(mos.ObjectType) || typeof(PELTELOR.ElreVia.TextList.ITextListObjectContainer).IsAssignableFrom(mos.ObjectType))
					lines.AppendFormat("\r\ntextlist '{0}'", mos.Name);
				else if (typeof(PELTELOR.ElreVia.ImagePool.IImagePoolObject).IsAssignableFrom(mos.ObjectType))
					lines.AppendFormat("\r\nimagepool '{0}'", mos.Name);
			}
			string stName = bBeforeCompile ? "Visu__VisualManager__TargetVisuLightPrg__BeforeCompile" : "Visu__VisualManager__TargetVisuLightPrg";
			Core.LanguageModel.ILMPOU prg = lmHelp.Builder.CreatePou(stName, PELTELOR.ElreVia.Utilities.GuidHelper.CreateNameBasedGuid(s_gdLightProgramNamespace, moVisuManager.ObjectGuid, stName));
			prg.Interface = lmHelp.Builder.ParseInterfaceSnippet(stMessageGuidPragma + "\r\nPROGRAM " + stName + "\r\n", false);
			prg.Body = lmHelp.CreateSequenceStatement(lmHelp.Builder.CreatePragmaStatement2(null, "visulight_external_objects" + lines));
			lmHelp.LanguageModel.AddPou(prg);
		}
	}
}
