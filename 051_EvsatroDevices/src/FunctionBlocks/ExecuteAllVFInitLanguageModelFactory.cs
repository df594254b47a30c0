/*
 * Checks the device stub and application GUID with the contract helpers, then builds the VF init
 * provider from the stub's project handle and object GUID, which becomes the provider's device
 * GUID.
 */
namespace Evsatro.Devices.FunctionBlocks
{
    using System;

    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;

    public static class ExecuteAllVFInitLanguageModelFactory
    {
        public static ILanguageModelProvider Create(IMetaObjectStub plcDeviceStub, Guid applicationGuid)
        {
            NetExtensions.Contracts.RequireArgNotNull(plcDeviceStub, nameof(plcDeviceStub));
            NetExtensions.Contracts.RequireArgNotEmpty(applicationGuid, nameof(applicationGuid));
            return new ExecuteAllVFInitLanguageModelProviderV1(plcDeviceStub.ProjectHandle, applicationGuid, plcDeviceStub.ObjectGuid);
        }
    }
}
