using System;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;

using NetExtensions;

namespace Evsatro.Devices.FunctionBlocks
{
  /// <summary>
  /// Provides a creation of a language model provider for a callback.
  /// </summary>
  public static class CallbackVfInitFactory
  {
    /// <summary>
    /// Creates a new language model provider instance using given arguments.
    /// </summary>
    /// <param name="plcDeviceStub">The plc device stub.</param>
    /// <param name="applicationGuid">The application GUID.</param>
    /// <returns>A new language model provider instance.</returns>
    public static ILanguageModelProvider Create(IMetaObjectStub plcDeviceStub, Guid applicationGuid)
    {
      // Both arguments are checked before the stub's properties are read.
      Contracts.RequireArgNotNull(plcDeviceStub, nameof(plcDeviceStub));
      Contracts.RequireArgNotEmpty(applicationGuid, nameof(applicationGuid));
      // The provider receives the stub's project handle and object GUID, not the stub itself.
      return new CallbackVfInitProviderV1(plcDeviceStub.ProjectHandle, applicationGuid, plcDeviceStub.ObjectGuid);
    }
  }
}
