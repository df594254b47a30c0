/*
 * Declares the services and factories that the helper code depends on. These include the engine,
 * the online, object and event managers, messaging and message storage, language-model utilities,
 * stubbing, and finders. It also covers the device repository, device constraints and parsing and
 * naming helpers, along with compile verifiers.
 */
using System.Collections.Generic;
using _3S.ElreVia.LanguageModelUtilities;
using CdsObjectsHelper.Editors;
using CodeBase.CommonInterfaces;
using CdsObjectsHelper.LanguageModel.Services;
using CdsObjectsHelper.Messages;
using CdsObjectsHelper.Objects;
using CdsObjectsHelper.Objects.Services;
using CdsObjectsHelper.Verifications;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Online;
using CoreEngine = _3S.ElreVia.Core.IEngine;
using _3S.ElreVia.Core.Objects;
using CdsObjectsHelper.Devices;

namespace CdsObjectsHelper
{
    public interface IDependencies
    {
        IMessageCategory CompileMessageCategory { get; }
        IOnlineManager8 OnlineMgr { get; }
        /// <summary>
        /// CoreEngine is the using alias for _3S.ElreVia.Core.IEngine.
        /// </summary>
        CoreEngine Engine { get; }
        IEditorHelper EditorHelper { get; }
        IEventManager EventMgr { get; }
        IFinderFactory FinderFactory { get; }
        IGetArrayDimensionEvaluator GetArrayDimensionEvaluator { get; }
        ILanguageModelUtilities LanguageModelUtilities { get; }
        /// <summary>
        /// Exposed as a factory method rather than as a shared property.
        /// </summary>
        IMessager CreateMessager();
        IMessageFactory MessageFactory { get; }
        IMessageStorage MessageStorage { get; }
        IObjectManager ObjectMgr { get; }
        /// <summary>
        /// GetDeviceBaseName uses this service to turn a device name into an identifier.
        /// </summary>
        IRebuildAsIdentifierName RebuildAsIdentifierName { get; }
        ISourcePositionFactory SourcePositionFactory { get; }
        IStubber Stubber { get; }
        /// <summary>
        /// ValueParser in Devices implements this interface; its bool parsing also accepts 0 and 1.
        /// </summary>
        IValueParser ValueParser { get; }

        /// <summary>
        /// Each method returns a sequence of verifiers, which may hold several verifiers or none.
        /// </summary>
        IEnumerable<IOnAfterCompileVerifier> TryCreateAfterCompilerVerifiers();
        IEnumerable<IOnBeforeCompileVerifier> TryCreateBeforeCompilerVerifiers();
        _3S.ElreVia.Core.Device.IDeviceRepository DeviceRepository { get; }
        IEnumerable<DeviceService.IDeviceConstraintsProvider> DeviceConstraintsProviders { get; }
    }
}
