/*
 * Picks the language model provider for the function-block initialisation function from an
 * interface version number, after checking that the project handle is not negative and the
 * application GUID is not empty.
 */
using _3S.ElreVia.Core.LanguageModel;
using NetExtensions;
using System;

namespace Evsatro.Devices.FunctionBlocks
{
    public static class FunctionLanguageModelFactory
    {
        public static ILanguageModelProvider Create(int projectHandle, Guid applicationGuid, int functionFBIntVersion)
        {
            Contracts.RequireArgPositiveOrZero(projectHandle, "projectHandle");
            Contracts.RequireArgNotEmpty(applicationGuid, "applicationGuid");
            // Only version 1 selects the older provider; every other value, including 0 and
            // unknown versions, gets the current one.
            if (functionFBIntVersion == 1)
            {
                return new FunctionLanguageModelProviderV1(projectHandle, applicationGuid);
            }
            return new FunctionLanguageModelProvider(projectHandle, applicationGuid);
        }
    }
}
