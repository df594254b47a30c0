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
	}
}
