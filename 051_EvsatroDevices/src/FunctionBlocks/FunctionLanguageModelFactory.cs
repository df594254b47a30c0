using System;
using _3S.ElreVia.Core.LanguageModel;
using NetExtensions;

namespace Evsatro.Devices.FunctionBlocks
{
	/// <summary>
	/// Factory that returns language models for CODESYS application wit Function FunctionFBInt.
	/// </summary>
	public static class FunctionLanguageModelFactory
	{
		/// <summary>
		/// Gets the <see cref="ILanguageModelProvider"/> of the function with the values found in _vfInitFB
		/// </summary>
		/// <param name="projectHandle">Handle of CODESYS project</param>
		/// <param name="applicationGuid">GUID of the application</param>
		/// <returns>An ILanguageModelProvider instance.</returns>
		public static ILanguageModelProvider Create(int projectHandle, Guid applicationGuid)
		{
			// Zero is accepted as a project handle and only negative ones are rejected. An empty
			// application GUID is rejected before any provider is built.
			projectHandle.RequireArgPositiveOrZero("projectHandle");
			applicationGuid.RequireArgNotEmpty("applicationGuid");

			return new FunctionLanguageModelProviderV1(projectHandle, applicationGuid);
		}
	}
}
