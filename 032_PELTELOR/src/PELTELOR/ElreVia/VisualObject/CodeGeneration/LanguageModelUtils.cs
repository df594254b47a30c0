using System;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>Helpers on the language models code generation hands to the platform.</summary>
	internal static class LanguageModelUtils
	{
		/// <summary>Drops the language model the object gave (a method that stays empty, a list no longer needed).</summary>
		internal static void RemoveLanguageModelOfObject(int nProjectHandle, Guid objectGuid)
		{
			APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(nProjectHandle, objectGuid);
		}

		/// <summary>Whether the input configuration holds an input: an action of an input event, or a complex input.</summary>
		internal static bool HasConfiguredInputByInputConfiguration(PELTELOR.ElreVia.VisualElem.IInputConfiguration inputConfig)
		{
			if (inputConfig.ComplexInputs != null && inputConfig.ComplexInputs.Length > 0)
				return true;
			if (inputConfig.InputEvents != null)
			{
				foreach (PELTELOR.ElreVia.VisualElem.IInputEvent inputEvent in inputConfig.InputEvents)
				{
					if (inputEvent.Actions != null && inputEvent.Actions.Length > 0)
						return true;
				}
			}
			return false;
		}

		/// <summary>Drops the language model of a generated function block: its methods' and its own.</summary>
		internal static void RemoveLanguageModelOfFbDesc(GenericFbDescription fbDesc, int nProjectHandle)
		{
			foreach (Guid gdMethod in fbDesc.Methods.Values)
				RemoveLanguageModelOfObject(nProjectHandle, gdMethod);
			RemoveLanguageModelOfObject(nProjectHandle, fbDesc.FbGuid);
		}

		private const string NoPoolObjectsKey = "VisualElements";
		private const string NoPoolObjectsValue = "NoPoolObjects";

		/// <summary>
		/// The setting "no pool objects": each application gets its own global text lists and image
		/// pools, which are then not shared in the project. It stands in the option storage, for the
		/// project (bProjectSpecific, its own setting where it has one) or in general; off where not set.
		/// </summary>
		internal static bool GetNoPoolObjectsProjectSpecific(int nProjectHandle, bool bProjectSpecific)
		{
			PELTELOR.ElreVia.Core.Options.IOptionKey key = APEnvironment.OptionStorage.GetRootKey(PELTELOR.ElreVia.Core.Options.OptionRoot.CurrentUser).CreateSubKey(NoPoolObjectsKey);
			if (bProjectSpecific)
			{
				PELTELOR.ElreVia.Core.Options.IOptionKey projectKey = key.CreateSubKey(nProjectHandle.ToString());
				if (projectKey.HasValue(NoPoolObjectsValue, typeof(bool)))
					return (bool)projectKey[NoPoolObjectsValue];
			}
			return key.HasValue(NoPoolObjectsValue, typeof(bool)) && (bool)key[NoPoolObjectsValue];
		}
	

		/// <summary>
		/// Whether the node is (or lies below) a table column's variable: such assignments are made per cell by the
		/// table's code, not by the element's.
		/// </summary>
		internal static bool MustOmitColumnVarAssign(PELTELOR.ElreVia.VisualElem.ITypeNode node)
		{
			for (PELTELOR.ElreVia.VisualElem.ITypeNode current = node; current != null; current = current.Parent)
			{
				if (current.Attributes.HasAttribute("ColumnVariable"))
					return true;
			}
			return false;
		}

		/// <summary>The warning, at the position, that the visualisation's style has no entry of the name.</summary>
		internal static PELTELOR.ElreVia.Core.LanguageModel.IStatement CreateStyleEntryNotExistingWarning(LanguageModelHelper lmHelp, string stStyleEntry,
			PELTELOR.ElreVia.Core.LanguageModel.IExprementPosition position)
		{
			return lmHelp.CreateMessageStatement(string.Format(Strings.StyleEntryNotExisting_Warning, stStyleEntry),
				PELTELOR.ElreVia.Core.Messages.Severity.Warning, position != null ? position.PositionCombination : 0, true);
		}

		/// <summary>The warning, at the position, that the visualisation's style has no entry for the value.</summary>
		internal static PELTELOR.ElreVia.Core.LanguageModel.IStatement CreateStyleEntryNotExistingWarning(LanguageModelHelper lmHelp, PELTELOR.ElreVia.VisualElem.INamedStyleObject namedObject,
			PELTELOR.ElreVia.Core.LanguageModel.IExprementPosition position)
		{
			return CreateStyleEntryNotExistingWarning(lmHelp, namedObject.CanonicalName, position);
		}
	}
}
