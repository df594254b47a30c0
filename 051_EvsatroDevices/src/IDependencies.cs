/*
 * Internal contract listing the host services the devices code depends on: object, event, online,
 * option and target-settings managers, compiler versions, device repositories and helpers, editor
 * wrappers, licensing, shapes, parameter updaters and mapping factories. The other files here
 * reach members with these names through AP.Deps, for example Deps.MappingVariableFactory in
 * SoeBinding and AP.Deps.ObjectMgr in RedundancyHelper. As a result, whatever implements this
 * interface decides which service instances those callers share.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.VisualElemRepository.Profiles;
using CdsObjectsHelper.Devices;
using CdsObjectsHelper.Devices.Services;
using CdsObjectsHelper.Editors;
using CodeBase.CommonInterfaces;
using DependencyInjection.Services;
using NextoSet;
using Protocols.PreventModification;
using Protocols.UpdateParameters;
using ProjectUpdate;
using ShapeMakerManager;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.Licensing;
using Evsatro.DiagramEditor.Wizard.TargetProfile.Services;
using DeviceBinding;
using DeviceBinding.Mappings;
using DeviceService;
using Evsatro.DiagramEditor.OemSettings;
using Evsatro.DiagramEditor.VickieDevices;

namespace Evsatro.Devices
{
    internal interface IDependencies
    {
        IBehavioralHooks BehavioralHooks { get; }
        ICompilerVersionManager5 CompilerVersionMgr { get; }
        IDeviceAdapterFactory DeviceAdapterFactory { get; }
        IDeviceConstraintsService DeviceConstraintsService { get; }
        IDeviceEditorWrapperFactory DeviceEditorWrapperFactory { get; }
        IDeviceHelper DeviceHelper { get; }
        IDeviceManager DeviceManager { get; }
        IDeviceRepository DeviceRepository { get; }
        IDiagramEditorService DiagramEditorService { get; }
        IEditorHelper EditorHelper { get; }
        IEngine3 Engine { get; }
        IEventManager EventMgr { get; }
        IWinFormWrapper FrameForm { get; }
        IGetTargetProfileKindFrom GetTargetProfileKindFrom { get; }
        IGetTargetProfileNameFrom GetTargetProfileNameFrom { get; }
        IGetUniqueDeviceName GetUniqueDeviceName { get; }
        ILanguageModelManager LanguageModelMgr { get; }
        ILicenseFeatures LicenseFeatures { get; }
        /// <summary>
        /// This is a sequence of mapping-device versions, not a single service, so callers
        /// enumerate it.
        /// </summary>
        IEnumerable<IMappingDeviceVersions> MappingDeviceVersions { get; }
        /// <summary>
        /// Creates IMappingVariable instances; the SoeBinding constructor builds its mapping with
        /// this factory.
        /// </summary>
        IMappingVariableFactory MappingVariableFactory { get; }
        IMessageStorage MessageStorage { get; }
        INextoDevicesManager NextoDevicesManager { get; }
        INextoDiagnosticManager NextoDiagnosticManager { get; }
        INextoModuleDescriptionService NextoModuleDescriptionService { get; }
        INextoSetRepository NextoSetRepo { get; }
        IOnlineManager OnlineMgr { get; }
        /// <summary>
        /// Two object manager views are exposed, IObjectManager8 here and IObjectManager7 as
        /// ObjectMgr; RedundancyHelper reads objects through ObjectMgr.
        /// </summary>
        IObjectManager8 ObjectMgr8 { get; }
        IObjectManager7 ObjectMgr { get; }
        IOemCommonFeatures OemFeatures { get; }
        IOptionStorage OptionStorage { get; }
        IResolveDeviceBaseName ResolveDeviceBaseName { get; }
        IRunReferencedScope RunReferencedScope { get; }
        IParameterHelper ParameterHelper { get; }
        /// <summary>
        /// Like MappingDeviceVersions, this is an enumerable of updaters that callers iterate over.
        /// </summary>
        IEnumerable<IParametersUpdater> ParameterUpdaters { get; }
        IPreventObjectModification PreventObjectModification { get; }
        IShapeHandler ShapeHandler { get; }
        ITargetSettingsManager TargetSettingsMgr { get; }
        ITargetUpdateInformationProvider TargetUpdateInfo { get; }
        IVisualizationProfileManager VisualizationProfileMgr { get; }
        /// <summary>
        /// Written with its namespace, which fixes which ITargetHelper is meant.
        /// </summary>
        CdsObjectsHelper.Devices.ITargetHelper TargetHelper { get; }
    }
}
