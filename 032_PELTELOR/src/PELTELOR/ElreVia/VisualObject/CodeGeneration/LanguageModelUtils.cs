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
	}
}
