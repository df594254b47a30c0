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
	}
}
