/*
 * Describes the internal container that the devices layer reads its shared services from. These
 * include object managers, device, parameter and target helpers, diagnostic and rack services,
 * editor, event, online and option managers, and mapping and shape services.
 */
using System;
using System.Collections.Generic;
using Evsatro.DiagramEditor;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Devices;
using _3S.ElreVia.Core.Messages;
using DeviceBinding;
using _3S.ElreVia.Core;
using CdsObjectsHelper.Devices.Services;
using Evsatro.Utilities;
using NextoSet;
using _3S.ElreVia.Core.Objects;
using DeviceBinding.Mappings;
using Evsatro.DiagramEditor.OemSettings;
using CdsObjectsHelper.Editors;
using _3S.ElreVia.LanguageModelUtilities;
using _3S.ElreVia.Core.Views;
using Protocols.PreventModification;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.VisualElemRepository.Profiles;
using Protocols.UpdateParameters;
using ShapeMakerManager;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Options;
using DeviceService;
using CodeBase.CommonInterfaces;

namespace Evsatro.Devices
{
    /// <summary>
    /// A simple container for our singletons
    /// </summary>
    internal interface IDependencies
    {
        /// <summary>
        /// The only method here; every other member is a get-only property, so services are fetched
        /// through this interface and never assigned through it.
        /// </summary>
        IEnumerable<Type> TryGetMapRangeableTypes();

        IBehavioralHooks BehavioralHooks { get; }

        ICompilerVersionManager5 CompilerVersionMgr { get; }

        IDeviceAdapterFactory DeviceAdapterFactory { get; }

        IDeviceEditorWrapperFactory DeviceEditorWrapperFactory { get; }

        IDeviceHelper DeviceHelper { get; }

        IDeviceManager DeviceManager { get; }

        IDeviceRepository DeviceRepository { get; }

        IDiagramEditorService DiagramEditorService { get; }

        IEditorHelper EditorHelper { get; }

        IEngine3 Engine { get; }

        IEventManager EventMgr { get; }

        IWinFormWrapper FrameForm { get; }

        IGetDeviceBaseName GetDeviceBaseName { get; }

        IGroupEditorsManager GroupEditorsMgr { get; }

        ILanguageModelManager LanguageModelMgr { get; }

        ILanguageModelUtilities LanguageModelUtilities { get; }

        /// <summary>
        /// A sequence rather than a single service, so any number of version providers, including
        /// none, can be supplied.
        /// </summary>
        IEnumerable<IMappingDeviceVersions> MappingDeviceVersions { get; }

        IMappingVariableFactory MappingVariableFactory { get; }

        IMessageStorage MessageStorage { get; }

        INextoDiagnosticManager NextoDiagnosticManager { get; }

        INextoDiagnosticProvider NextoDiagnosticProvider { get; }

        INextoModuleDescriptionService NextoModuleDescriptionService { get; }

        INextoRacksInformation NextoRacksInformation { get; }

        INextoSetRepository NextoSetRepo { get; }

        IOnlineManager OnlineMgr { get; }

        /// <summary>
        /// Two object manager interfaces are exposed side by side: ObjectMgr8 under IObjectManager8
        /// and ObjectMgr under IObjectManager7.
        /// </summary>
        IObjectManager8 ObjectMgr8 { get; }

        IObjectManager7 ObjectMgr { get; }

        IOemCommonFeatures OemFeatures { get; }

        IOptionStorage OptionStorage { get; }

        IParameterHelper ParameterHelper { get; }

        /// <summary>
        /// Also a sequence, so several parameter updaters, or none, may be present.
        /// </summary>
        IEnumerable<IParametersUpdater> ParameterUpdaters { get; }

        IPreventObjectModification PreventObjectModification { get; }

        IDeviceConstraintsService DeviceConstraintsService { get; }

        IShapeHandler ShapeHandler { get; }

        ITargetHelper TargetHelper { get; }

        ITargetSettingsManager TargetSettingsMgr { get; }

        IVisualizationProfileManager VisualizationProfileMgr { get; }
    }
}
