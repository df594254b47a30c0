/*
 * Gathers into one object the providers the visual editor uses to reach core services, editors,
 * dialogs, diff helpers, trace and trend objects and many other components. Each member is an
 * auto-property with a private setter and an injection attribute that states what is wanted. That
 * can be a type alone, a type plus a braced identifier string, several instances, any instance,
 * the main frame form, or type information. The constructor's only step hands the new object and
 * its runtime type to ComponentModel.Singleton.InjectDependencies, and no member of the class
 * assigns a property itself. The class keeps no other state and runs no logic, and its
 * InjectionComplete body is empty, so readers simply take providers from the properties once the
 * object exists.
 */
using System;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.Options;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to its assembly, and implementing
    /// IDependencyInjectable is what requires InjectionComplete below. Across the class, every
    /// Shared = true flag sits on a property typed ISharedSingleInstanceProvider or
    /// ISharedMultipleInstancesProvider, and no property typed with a non-shared provider interface
    /// carries the flag. A property added later should keep that pairing, along with the private
    /// setter all the others use.
    /// </summary>
    class DependencyBag: IDependencyInjectable
    {
        /// <summary>
        /// Public and parameterless, so code in the assembly builds a bag with a plain new
        /// DependencyBag() and passes nothing in. Every dependency arrives through the injection
        /// call below rather than through constructor arguments, which keeps the long member list
        /// out of the constructor's signature.
        /// </summary>
        public DependencyBag()
        {
            // Passes GetType() rather than typeof(DependencyBag), so an instance of a derived
            // class would be described by its own runtime type, including any attributed
            // properties it adds. This is the constructor's only statement, and nothing else in
            // the class writes to the properties, so whatever values they hold come from this call
            // or from code outside the class. Building a second bag issues the same call again for
            // a new object; it does not change the properties of an existing one.
            ComponentModel.Singleton.InjectDependencies(this, GetType());
        }

        /// <summary>
        /// Required by IDependencyInjectable and left empty here, so no check, cross-property setup
        /// or derived value follows injection. A property that needs validating, or a value built
        /// from several providers together, is therefore handled at the reading site, since this
        /// class does none of that work.
        /// </summary>
        public void InjectionComplete()
        {
        }
        
        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.IMessageServiceWithKeys]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.IMessageServiceWithKeys]</param>
        [InjectSingleInstance(Shared=true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.IMessageServiceWithKeys> MessageServiceProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.IWinFormWrapperProxy">Type: PELTELOR.ElreVia.Core.ComponentModel.IWinFormWrapperProxy</param>
        [InjectFrameForm]
        public IWinFormWrapperProxy FrameFormProxy { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.IEngine9]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.IEngine9]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.IEngine9> EngineProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Options.IOptionStorage]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Options.IOptionStorage]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.Options.IOptionStorage> OptionStorageProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Objects.IObjectManager8]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Objects.IObjectManager8]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.Objects.IObjectManager8> ObjectMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.LanguageModel.ICompilerVersionManager6]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.LanguageModel.ICompilerVersionManager6]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.LanguageModel.ICompilerVersionManager6> CompilerVersionMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Online.IOnlineManager2]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Online.IOnlineManager2]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.Online.IOnlineManager2> OnlineMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.LanguageModel.ILanguageModelManager17]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.LanguageModel.ILanguageModelManager17]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.LanguageModel.ILanguageModelManager17> LanguageModelMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Messages.IMessageStorage]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Messages.IMessageStorage]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.Messages.IMessageStorage> MessageStorageProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsManager]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsManager]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsManager> TargetSettingsMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.PropertyView.IPropertyViewEditorFactory]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.PropertyView.IPropertyViewEditorFactory]</param>
        [InjectSpecificInstance("{223b7d5b-2032-4c55-b1fa-71d6345c523f}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.PropertyView.IPropertyViewEditorFactory> InputAssistantImagePoolEditorFactoryProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.PropertyView.IGradientDialog2]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.PropertyView.IGradientDialog2]</param>
        [InjectSpecificInstance("{524b1e30-ea82-4816-b96d-47fdcf672363}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.PropertyView.IGradientDialog2> GradientEditorDialogProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.IElementConverter]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.IElementConverter]</param>
        [InjectSpecificInstance("{f656cc1f-97f5-4b3c-909a-93315cade675}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.IElementConverter> ElementConverterTraceToRuntimeTraceProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.ObjectManagerUtilities.IObjectManagerUtilities3]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.ObjectManagerUtilities.IObjectManagerUtilities3]</param>
        [InjectSpecificInstance("{41892ae0-6612-4007-9931-dd544013765f}", Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.ObjectManagerUtilities.IObjectManagerUtilities3> ObjectMgrUtilitiesProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IFlatVisualElementList]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IFlatVisualElementList]</param>
        [InjectSpecificInstance("{e9944537-8140-42d4-aea4-ce359ee646d6}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IFlatVisualElementList> FlatVisualElementWrapperProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericSnippetProvider]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericSnippetProvider]</param>
        [InjectSpecificInstance("{e3c699c5-8da2-41d9-9e75-37d3efb9b755}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ProjectCompare.IDiffGenericSnippetProvider> InputActionsFromVisuElementDiffSnippetProviderProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.Core.Objects.IArchiveWriter]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.Core.Objects.IArchiveWriter]</param>
        [InjectSpecificInstance("{09f6e846-4a4c-42b7-a18a-fc6b591081d8}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.Core.Objects.IArchiveWriter> BinaryArchiveWriterProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.Core.Objects.IArchiveReader]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.Core.Objects.IArchiveReader]</param>
        [InjectSpecificInstance("{fc219efa-ad09-425e-9f61-dd7d291245d0}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.Core.Objects.IArchiveReader> BinaryArchiveReaderProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.ITraceMgrPacketDiffGenericSnippetContext]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.ITraceMgrPacketDiffGenericSnippetContext]</param>
        [InjectSpecificInstance("{42e59df8-936e-44d7-a9ca-675e7303d004}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ITraceMgrPacketDiffGenericSnippetContext> TraceMgrPacketDiffGenericSnippetContextProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericSnippetProvider]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericSnippetProvider]</param>
        [InjectSpecificInstance("{60b857a3-520f-442c-8fdf-572fcd1ec806}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ProjectCompare.IDiffGenericSnippetProvider> TraceMgrPacketDiffContentProviderProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.ITraceMgrVariableDiffGenericSnippetContext]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.ITraceMgrVariableDiffGenericSnippetContext]</param>
        [InjectSpecificInstance("{b50ac343-8ffc-416d-8042-f9e7fc60d032}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ITraceMgrVariableDiffGenericSnippetContext> TraceMgrVariableDiffGenericSnippetContextProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericSnippetProvider]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericSnippetProvider]</param>
        [InjectSpecificInstance("{6460acc1-7a18-43fb-a5ec-f6444b61c664}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ProjectCompare.IDiffGenericSnippetProvider> TraceMgrVariableDiffContentProviderProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.Core.IGenericInterfaceExtensionProvider]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.Core.IGenericInterfaceExtensionProvider]</param>
        [InjectSpecificInstance("{bb638ad5-b61d-4e5e-af2a-c68e0100bfeb}", Optional = true)]
        public ISingleInstanceProvider<PELTELOR.ElreVia.Core.IGenericInterfaceExtensionProvider> GenericInterfaceExtensionProviderImplProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.IECTextEditor.IIECTextEditor2]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.IECTextEditor.IIECTextEditor2]</param>
        [InjectSpecificInstance("{92eabb95-1c9a-4b26-9012-3d9e8a470be5}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.IECTextEditor.IIECTextEditor2> IECTextEditorProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IAvailableTargetProvider]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IAvailableTargetProvider]</param>
        [InjectSpecificInstance("{cb73a13e-6ccc-4bc6-8859-f5aa98bb116b}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IAvailableTargetProvider> AllStandardKeysHotkeyProviderProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IAvailableHotkeysProvider]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IAvailableHotkeysProvider]</param>
        [InjectSpecificInstance("{4d21ce94-afa2-4089-9eeb-9ce07e70b889}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IAvailableHotkeysProvider> UnifiingHotkeysProviderProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.ITraceMgrVariable]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.ITraceMgrVariable]</param>
        [InjectSpecificInstance("{0eb41098-5220-4127-8787-fe04d49c366b}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ITraceMgrVariable> TraceMgrVariableProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.IAnyInstanceProvider`1[PELTELOR.ElreVia.VisualElem.IDragDropHandler]">Type: PELTELOR.ElreVia.Core.ComponentModel.IAnyInstanceProvider`1[PELTELOR.ElreVia.VisualElem.IDragDropHandler]</param>
        [InjectAnyInstance]
        public IAnyInstanceProvider<PELTELOR.ElreVia.VisualElem.IDragDropHandler> AnyDragDropHandlerProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.VisualElemRepository.Profiles.IVisualizationProfileManager5]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.VisualElemRepository.Profiles.IVisualizationProfileManager5]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.VisualElemRepository.Profiles.IVisualizationProfileManager5> VisualProfileMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualInterfaceService]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualInterfaceService]</param>
        [InjectSpecificInstance("{45b724b3-d433-4d3d-bd0d-71042292ed0b}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualInterfaceService> VisualInterfaceServiceProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.InputAssistant.IVariablesInputAssistantCategory]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.InputAssistant.IVariablesInputAssistantCategory]</param>
        [InjectSpecificInstance("{f769cd81-01ce-4a23-b68f-9da743f87fd5}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.InputAssistant.IVariablesInputAssistantCategory> VariablesInputAssistantCategoryProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.InputAssistant.IStructuredTypesInputAssistantCategory]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.InputAssistant.IStructuredTypesInputAssistantCategory]</param>
        [InjectSpecificInstance("{4ab2883e-bb1c-481b-99d3-6358597ae9cf}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.InputAssistant.IStructuredTypesInputAssistantCategory> StructuredTypesInputAssistantCategoryProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms3]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms3]</param>
        [InjectSpecificInstance("{bdf35711-9d78-4929-a9b3-fbea729d6915}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms3> CachingVisualizationAlgorithmHelperProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualEditor.VisuNavigator.IVisuNavigator]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualEditor.VisuNavigator.IVisuNavigator]</param>
        [InjectSpecificInstance("{5e1693da-81d9-4633-a0f4-0561923cd6c5}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualEditor.VisuNavigator.IVisuNavigator> VisuNavigatorControlProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms2]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms2]</param>
        [InjectSpecificInstance("{a27d413d-c3a5-4a98-8cd6-cad2d059da44}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms2> VisualizationAlgorithmHelperProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms]</param>
        [InjectSpecificInstance("{d94606df-6b19-45c3-aa6e-4f551417dd0c}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualObjectSearchAlgorithms> Before33VisualizationAlgorithmHelperProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.VisualPaintCommands.ITextPropertiesService]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.VisualPaintCommands.ITextPropertiesService]</param>
        [InjectSpecificInstance("{ee8e55f8-7453-465a-91b1-d65e9d19fa43}", Shared=true, Optional=true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.VisualPaintCommands.ITextPropertiesService> TextPropertiesServiceProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IInputHelperAccessRightsDialog2]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IInputHelperAccessRightsDialog2]</param>
        [InjectSpecificInstance("{a73cc1af-193d-4757-815e-01562ef43e94}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IInputHelperAccessRightsDialog2> InputForAccessRightsDialogProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.PropertyView.IOptionHelperAccessRights]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.PropertyView.IOptionHelperAccessRights]</param>
        [InjectSpecificInstance("{c796178b-2b9f-47d2-ad29-0a5cdfc2ad1a}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.PropertyView.IOptionHelperAccessRights> OptionsHelperAccessRightsProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericModificationsTable]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericModificationsTable]</param>
        [InjectSpecificInstance("{4f50d56b-3093-4c7b-840b-5a0f4c5ac66e}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ProjectCompare.IDiffGenericModificationsTable> DiffModificationsTableProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.IInputActionFromHotkeysDiffSnippetProvider]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.IInputActionFromHotkeysDiffSnippetProvider]</param>
        [InjectSpecificInstance("{3dfd2224-8690-4496-b5f4-764241f03952}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.IInputActionFromHotkeysDiffSnippetProvider> InputActionsFromHotkeysDiffSnippetProviderProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericListModificationAlgorithm]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.ProjectCompare.IDiffGenericListModificationAlgorithm]</param>
        [InjectSpecificInstance("{86434326-e182-4aca-9153-be6473404a00}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ProjectCompare.IDiffGenericListModificationAlgorithm> DiffGenericListModificationProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.Core.Objects.IUndoManager]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.Core.Objects.IUndoManager]</param>
        [InjectSpecificInstance("{80b00ace-b8b1-454a-83f8-f96f29308ec6}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.Core.Objects.IUndoManager> UndoMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisuAccessRightHotkeyInfo]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisuAccessRightHotkeyInfo]</param>
        [InjectSpecificInstance("{a3b6b8fe-0798-47b4-87ec-1b2af444eb76}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisuAccessRightHotkeyInfo> VisuAccessRightHotkeyInfoProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IHotkeysNameChecker]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IHotkeysNameChecker]</param>
        [InjectSpecificInstance("{74ba1014-ac96-4c3a-a2d6-96ee1b1b32cf}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IHotkeysNameChecker> HotkeysNameCheckerProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.IMultipleInstancesProvider`1[PELTELOR.ElreVia.VisualElem.IInputActionFactory]">Type: PELTELOR.ElreVia.Core.ComponentModel.IMultipleInstancesProvider`1[PELTELOR.ElreVia.VisualElem.IInputActionFactory]</param>
        [InjectMultipleInstances(Optional=true)]
        public IMultipleInstancesProvider<PELTELOR.ElreVia.VisualElem.IInputActionFactory> InputActionFactoriesProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.IECTextEditor.ISingleLineIECTextEditor]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.IECTextEditor.ISingleLineIECTextEditor]</param>
        [InjectSpecificInstance("{caa263f7-7301-49c4-8777-36d1300afbb5}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.IECTextEditor.ISingleLineIECTextEditor> SingleLineIECTextEditorProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.ILanguageManager]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.ILanguageManager]</param>
        [InjectSpecificInstance("{50EEA1A7-0A78-4893-910D-52DFFBA94ED6}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisuGenerated.ILanguageManager> LanguageMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.LibManObject.ILibraryLoader8]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.LibManObject.ILibraryLoader8]</param>
        [InjectSingleInstance(Shared=true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.LibManObject.ILibraryLoader8> LibraryLoaderProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.IVisuOnlineManager]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.IVisuOnlineManager]</param>
        [InjectSpecificInstance("{273ba86b-9d3d-4b17-ad3b-7b5edb45b102}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisuGenerated.IVisuOnlineManager> VisuGeneratedOnlineMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.IVisuMessageManager]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.IVisuMessageManager]</param>
        [InjectSpecificInstance("{c1b63568-c6dc-4256-8a7b-10553e13585d}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisuGenerated.IVisuMessageManager> VisuGeneratedMessageMgrProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.IVisualizationData3]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.IVisualizationData3]</param>
        [InjectSpecificInstance("{e5935bce-6235-4547-b20c-888fb52a8f24}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisuGenerated.IVisualizationData3> VisuGeneratedVisualizationDataProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.OnlineExpressionInterpreter.IOnlineVarRefCreateArgumentsFactory]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.OnlineExpressionInterpreter.IOnlineVarRefCreateArgumentsFactory]</param>
        [InjectSpecificInstance("{1e9011ee-880f-4362-81a5-3a06f7af69b4}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.OnlineExpressionInterpreter.IOnlineVarRefCreateArgumentsFactory> VisuGeneratedOnlineVarRefCreateArgumentsFactoryProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualizationCollector]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualizationCollector]</param>
        [InjectSpecificInstance("{09191ff4-5789-4796-b0cc-722e42482299}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualizationCollector> VisualizationCollectorProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsProvider]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsProvider]</param>
        [InjectSingleInstance(Shared=true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.TargetSettings.ITargetSettingsProvider> TargetSettingsProviderProvider { get; private set; }

        /// <summary>
        /// From here on, most properties ask for a specific instance by a braced identifier string
        /// with neither Shared nor Optional set, and are typed with the non-shared
        /// ISingleInstanceProvider. The ICommandReaderUtility type comes from the same
        /// VisualPaintCommands namespace as the paint command factories requested several members
        /// below.
        /// </summary>
        [InjectSpecificInstance("{1fe8715e-840b-44a3-a057-ea1cf1969f79}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualPaintCommands.ICommandReaderUtility> CommandReaderHelperProvider { get; private set; }

        /// <summary>
        /// The interface sits in the nested VisuGenerated.VisualElement namespace, one level deeper
        /// than the other VisuGenerated types in this class. It is written fully qualified, as
        /// nearly every type here is, so no using directive is needed for it.
        /// </summary>
        [InjectSpecificInstance("{26e9ea20-c60c-48e2-911d-9d80f5490348}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisuGenerated.VisualElement.IInitializeAssignmentsCollector> InitializeAssignmentsCollectorProvider { get; private set; }

        /// <summary>
        /// Typed with the general IStandardCommand interface, so the braced string is the only
        /// thing in this declaration that narrows the request to one particular command. Another
        /// command of the same interface type would need its own property with its own string.
        /// </summary>
        [InjectSpecificInstance("{643cf6b6-2bc2-4b14-a68a-8a8d88dfe414}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.Core.Commands.IStandardCommand> UpdateLanguageModelCommandProvider { get; private set; }

        /// <summary>
        /// IBuildProperty comes from Core.LanguageModel, the same namespace as the compiler version
        /// and language model managers above. Those are requested shared and by type, while this
        /// one is requested non-shared by an identifier string.
        /// </summary>
        [InjectSpecificInstance("{24568a24-c491-472c-a21f-ee5d33859fab}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.Core.LanguageModel.IBuildProperty> BuildPropertyProvider { get; private set; }

        /// <summary>
        /// Asks for several instances, with no identifier string and without Optional, unlike
        /// InputActionFactoriesProvider above, which sets Optional = true. The
        /// IMultipleInstancesProvider type means readers work with a collection of implementations
        /// rather than a single one.
        /// </summary>
        [InjectMultipleInstances]
        public IMultipleInstancesProvider<PELTELOR.ElreVia.VisualPaintCommands.IVisualPaintCommandFactoryEx2> VisualPaintCommandFactoriesProvider { get; private set; }

        /// <summary>
        /// One of three ImagePool-namespace members in this class, each requested differently. This
        /// one and IImagePoolInputAssistantHelper use identifier strings, while
        /// IImagePoolUtilitiesExternAccess is asked for by type alone and marked Optional.
        /// </summary>
        [InjectSpecificInstance("{9fa073fa-1519-4c3e-9695-624712fc4c88}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ImagePool.IImagePoolSearcher2> ImagePoolSearcherProvider { get; private set; }

        /// <summary>
        /// ICommonInputAssistantCategories comes from the VisualElem namespace, while the variable,
        /// structured-type and available-visualization category interfaces come from
        /// InputAssistant. Each is kept as its own property, and the class does not relate them.
        /// </summary>
        [InjectSpecificInstance("{b1c40643-6dcb-4ce6-9473-3fa8185f25f3}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ICommonInputAssistantCategories> CommonInputAssistantCategoriesProvider { get; private set; }

        /// <summary>
        /// Non-shared provider for IInputAssistantService. Nothing here links this service to the
        /// category providers, so any wiring between a category and the service happens in the code
        /// that reads both properties.
        /// </summary>
        [InjectSpecificInstance("{d2f02edb-8505-46aa-a9fa-c12b12910f74}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.InputAssistant.IInputAssistantService> InputAssistantServiceProvider { get; private set; }

        /// <summary>
        /// Like every provider-typed member, the property stores the provider, not the component
        /// itself, so each reader asks the provider for ITargetVisuLight. Whether repeated requests
        /// yield the same object depends on the provider's implementation, not on this class.
        /// </summary>
        [InjectSpecificInstance("{53494e0c-d7f0-4c55-98df-d4005c12c4d8}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.ITargetVisuLight> TargetVisuLightProvider { get; private set; }

        /// <summary>
        /// IDiffGenericViewer is one of many ProjectCompare-namespace members here, alongside the
        /// snippet providers, the modifications table, the list modification algorithm, the
        /// comparison service and the object comparer. Each is held by its own property.
        /// </summary>
        [InjectSpecificInstance("{4ab31b8f-5888-43b3-ae11-04940adfb1aa}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ProjectCompare.IDiffGenericViewer> GenericDiffViewProvider { get; private set; }

        /// <summary>
        /// The property name and the interface name use different wording. The generic argument is
        /// what the compiler checks, so code using this provider gets the members of
        /// IVisualInformationService2, whatever the name suggests.
        /// </summary>
        [InjectSpecificInstance("{7124ff99-556f-4800-8928-ede4382006c8}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualInformationService2> VisualizationInformationServiceProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.VisualElemRepository.IVisualElementRepository5]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.VisualElemRepository.IVisualElementRepository5]</param>
        [InjectSingleInstance(Shared=true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.VisualElemRepository.IVisualElementRepository5> VisualElementRepositoryProvider { get; private set; }
        
        /// <summary>
        /// Shares the ITableElementDataArrayUpdater type with
        /// DataArrayComplexPropertyChangeListenerProvider below, and only the identifier strings
        /// tell the two requests apart. Swapping the strings would swap which implementation each
        /// property delivers, with no compile error.
        /// </summary>
        [InjectSpecificInstance("{c8ef9cdb-e204-4382-aaad-687d97488a83}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ITableElementDataArrayUpdater> TwoDimensionalArrayComplexPropertyChangeListenerProvider { get; private set; }
        
        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISpecificTypeInformation">Type: PELTELOR.ElreVia.Core.ComponentModel.ISpecificTypeInformation</param>
        [InjectSpecificTypeInformation("{417e3eb5-bbb3-410a-82bd-3fb019091184}", Optional=true)]
        public ISpecificTypeInformation GeneratedAssemblyBasedOfflinePainterTypeInfo { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElemRepository.IVisualElementPainter3]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElemRepository.IVisualElementPainter3]</param>
        [InjectSpecificInstance("{417e3eb5-bbb3-410a-82bd-3fb019091184}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElemRepository.IVisualElementPainter3> GeneratedAssemblyBasedOfflinePainterProvider { get; private set; }

        /// <summary>
        /// The second ITableElementDataArrayUpdater provider in the class. Readers must pick the
        /// right property by name, because the type alone cannot tell this one apart from
        /// TwoDimensionalArrayComplexPropertyChangeListenerProvider.
        /// </summary>
        [InjectSpecificInstance("{7cc6ac06-a9c0-4224-aa73-90df22a85d18}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ITableElementDataArrayUpdater> DataArrayComplexPropertyChangeListenerProvider { get; private set; }

        /// <summary>
        /// ITraceConfigDialog4 is requested separately from ITraceAppearanceSettingsDialog further
        /// down. Both come from VisualElem and are non-shared, and the class keeps them as
        /// independent providers.
        /// </summary>
        [InjectSpecificInstance("{1243f3ea-108c-458f-b426-2fd64958718d}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ITraceConfigDialog4> TraceConfigDialogProvider { get; private set; }

        /// <summary>
        /// The trend storage configurator comes from VisualElem, while the trend recording object
        /// and manager object requested next come from the TrendRecordingObjects namespace. All
        /// three are asked for by identifier string and none is shared.
        /// </summary>
        [InjectSpecificInstance("{b6a246ff-ea70-4361-80f0-f4ed65c5a4c3}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ITrendStorageConfigurator2> StandaloneTrendStorageConfiguratorProvider { get; private set; }

        /// <summary>
        /// ITrendRecordingObject2 is paired in namespace with ITrendRecordingManagerObject a few
        /// members below. The bag holds them as two unrelated providers, so anything tying an
        /// object to its manager lives in the reading code.
        /// </summary>
        [InjectSpecificInstance("{abf325da-edef-4010-9b49-0de4ec1bb653}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.TrendRecordingObjects.ITrendRecordingObject2> TrendRecordingObjectProvider { get; private set; }

        /// <summary>
        /// Requested on its own, apart from the packet diff snippet context and content providers
        /// above. The class does not connect them, so code comparing packets fetches each one from
        /// its own property.
        /// </summary>
        [InjectSpecificInstance("{fee3662d-4a4f-4476-a66f-bbab4723d827}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ITraceMgrPacket3> TraceMgrPacketProvider { get; private set; }

        /// <summary>
        /// IStorageSizeLimit is the only member taken from the RuntimeStorage namespace. It is a
        /// plain non-shared request by identifier string.
        /// </summary>
        [InjectSpecificInstance("{852d9f11-9705-4f18-a8b2-2505afbd9bf1}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.RuntimeStorage.IStorageSizeLimit> StorageSizeLimitProvider { get; private set; }

        /// <summary>
        /// Non-shared request for INameGuidObject from VisualElem, selected by its identifier
        /// string like its neighbours.
        /// </summary>
        [InjectSpecificInstance("{289d3e01-52c3-479d-b6dd-583809fa4592}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.INameGuidObject> NameGuidObjectProvider { get; private set; }

        /// <summary>
        /// The manager counterpart to TrendRecordingObjectProvider, from the same
        /// TrendRecordingObjects namespace and requested the same way, by string and not shared.
        /// </summary>
        [InjectSpecificInstance("{49395b8d-29d2-40db-a655-eae6a5627611}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.TrendRecordingObjects.ITrendRecordingManagerObject> TrendRecordingMgrObjectProvider { get; private set; }

        /// <summary>
        /// ITaskConfigUtilities2 is the only type here from the TaskConfigUtilities namespace,
        /// asked for by identifier string.
        /// </summary>
        [InjectSpecificInstance("{2e14c805-0529-4776-a96f-ec7446113cb4}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.TaskConfigUtilities.ITaskConfigUtilities2> TaskConfigUtilitiesProvider { get; private set; }

        /// <summary>
        /// One of four any-instance properties in the class. Like the other three, it has no
        /// identifier string and no flags, and it is typed IAnyInstanceProvider rather than as a
        /// single-instance or multiple-instance provider.
        /// </summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<PELTELOR.ElreVia.VisualElem.IInitialValueProvider> AnyInitialValueProviderProvider { get; private set; }

        /// <summary>
        /// LanguageModelUtilities supplies three members requested in three styles. This one uses a
        /// non-shared identifier string, IMonitoringUtilities likewise, and ILanguageModelUtilities
        /// is asked for shared and by type only.
        /// </summary>
        [InjectSpecificInstance("{5ad43649-7a58-4136-9d10-e30374e5b9c5}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.LanguageModelUtilities.ITokenBasedReplacer> TokenBasedReplacerProvider { get; private set; }
        
        /// <summary>
        /// The property name speaks of a tree-table view editor, but the declared type is
        /// IImagePoolInputAssistantHelper. That interface, not the name, fixes which members
        /// callers can use.
        /// </summary>
        [InjectSpecificInstance("{1ba3a6f6-3831-4fea-8b62-1610ba6fb0c2}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ImagePool.IImagePoolInputAssistantHelper> InputAssistantImagePoolTreeTableViewEditorProvider { get; private set; }

        /// <summary>
        /// The only type argument in the class written without a namespace. It must therefore
        /// resolve through the enclosing PELTELOR.ElreVia.VisualEditor namespace or the two using
        /// directives at the top, and moving the class to another namespace could stop it
        /// compiling.
        /// </summary>
        [InjectSpecificInstance("{35b39768-8f53-45ad-9733-c3b111f8ece0}")]
        public ISingleInstanceProvider<IVisualElemListNodeItemFactory> VisualElemListNodeItemFactoryProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.VisualStyles.IVisualizationStylesRepository]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.VisualStyles.IVisualizationStylesRepository]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.VisualStyles.IVisualizationStylesRepository> VisualizationStylesRepositoryProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.IVisualisationFactory]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisuGenerated.IVisualisationFactory]</param>
        [InjectSpecificInstance("{2d9b075c-3559-46f3-a808-85b34d288459}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisuGenerated.IVisualisationFactory> VisualisationFactoryProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualSourcePosition8]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualSourcePosition8]</param>
        [InjectSpecificInstance("{9396b9a4-7fbe-41c6-a8aa-aca7f0fdc04f}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualSourcePosition8> VisualSourcePositionProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualStyles.IStyleUtilities2]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualStyles.IStyleUtilities2]</param>
        [InjectSpecificInstance("{7e7c31cb-c794-49bf-9b2c-a600d0e832e8}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualStyles.IStyleUtilities2> StyleUtilitiesProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualizationClientInstantiation]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IVisualizationClientInstantiation]</param>
        [InjectSpecificInstance("{7ae54be6-cd78-4286-9cbd-383353f06682}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualizationClientInstantiation> VisualizationInstantiationProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedMultipleInstancesProvider`1[PELTELOR.ElreVia.Core.Objects.IGeneratedObjectProtector]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedMultipleInstancesProvider`1[PELTELOR.ElreVia.Core.Objects.IGeneratedObjectProtector]</param>
        [InjectMultipleInstances(Shared=true, Optional=true)]
        public ISharedMultipleInstancesProvider<PELTELOR.ElreVia.Core.Objects.IGeneratedObjectProtector> GeneratedObjectProtectorsProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.InputAssistant.IInputAssistantCategory]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.InputAssistant.IInputAssistantCategory]</param>
        [InjectSpecificInstance("{b981dcd0-21ec-4768-9c1a-317f4ad7cd6c}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.InputAssistant.IInputAssistantCategory> AvailableVisualizationsInProjectInputAssistantCategoryProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.InputAssistant.IInputAssistantCategory]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.InputAssistant.IInputAssistantCategory]</param>
        [InjectSpecificInstance("{0ca12f01-4be6-4d03-92da-a403ef548192}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.InputAssistant.IInputAssistantCategory> AvailableVisualizationsInLibrariesInputAssistantCategoryProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.IVisualElem]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualElem.IVisualElem]</param>
        [InjectSpecificInstance("{f86c2928-8614-4cca-824b-e819ac4d58c4}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.IVisualElem> GenericVisualElemProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.LanguageModelUtilities.ILanguageModelUtilities]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.LanguageModelUtilities.ILanguageModelUtilities]</param>
        [InjectSingleInstance(Shared=true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.LanguageModelUtilities.ILanguageModelUtilities> LanguageModelUtilitiesProvider { get; private set; }

        /// <summary>
        /// First of three creator factories from VisualElem, each with its own interface and
        /// identifier string. They are separate types, so one cannot stand in for another at
        /// compile time.
        /// </summary>
        [InjectSpecificInstance("{c089b9cc-f170-4570-8ec0-f6acf1116d4c}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.IVisualElemCreatorFactory> VisualElemCreatorFactoryProvider { get; private set; }

        /// <summary>
        /// The complex input creator factory, requested by its own string and held apart from the
        /// element and input action creator factories next to it.
        /// </summary>
        [InjectSpecificInstance("{a5eaba99-3712-4780-9c10-937fc16a5bdf}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.IComplexInputCreatorFactory> ComplexInputCreatorFactoryProvider { get; private set; }

        /// <summary>
        /// The input action creator factory. It is distinct from the InputActionFactoriesProvider
        /// above, which asks for many IInputActionFactory instances optionally, while this asks for
        /// one specific IInputActionCreatorFactory.
        /// </summary>
        [InjectSpecificInstance("{410dfa50-f29e-4947-b9b8-362591eb4100}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.IInputActionCreatorFactory> InputActionCreatorFactoryProvider { get; private set; }

        /// <summary>
        /// Non-shared request for IApplicationConfigurationEvaluator by identifier string.
        /// </summary>
        [InjectSpecificInstance("{a5c89243-982c-48a0-a732-871b6e664b87}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.IApplicationConfigurationEvaluator> ApplicationConfigurationEvaluatorProvider { get; private set; }

        /// <summary>
        /// Trace appearance dialog provider, kept separate from TraceConfigDialogProvider above;
        /// both come from VisualElem.
        /// </summary>
        [InjectSpecificInstance("{c24af6d3-a66d-4ce1-b5c3-14980ac4f4b9}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.ITraceAppearanceSettingsDialog> AppearanceSettingsDialogProvider { get; private set; }
        
        /// <summary>
        /// The identifier string is written in upper case, unlike most here. Keep its exact text
        /// when copying or searching for it, since the class itself does no comparison that would
        /// reveal how case is treated.
        /// </summary>
        [InjectSpecificInstance("{2240B4A0-D378-48BC-925D-51ACE6112A84}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IAvailableSymbolLibrariesControl> AvailableSymbolLibrariesControlProvider { get; private set; }

        /// <summary>
        /// IVisualizationTextsLocalization2 comes from VisualElemRepository, the namespace of the
        /// shared element repository and the painter providers above. This one is requested
        /// non-shared by string.
        /// </summary>
        [InjectSpecificInstance("{38ed1b50-984d-45e9-afd2-bafe6d421d21}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElemRepository.IVisualizationTextsLocalization2> TextLocalizationHelperProvider { get; private set; }
        
        /// <summary>
        /// Its identifier mixes upper and lower case groups, so searches for this string should
        /// match its exact form.
        /// </summary>
        [InjectSpecificInstance("{4D3FDB8F-AB50-4c35-9D3A-D4BB9BB9A628}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualManagerObject> VisualManagerObjectProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Views.IDpiAdapter]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.Core.Views.IDpiAdapter]</param>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.Core.Views.IDpiAdapter> DpiAdapterProvider { get; private set; }

        /// <summary>
        /// A second LanguageModelUtilities member requested by identifier string and not shared,
        /// unlike the shared ILanguageModelUtilities asked for by type.
        /// </summary>
        [InjectSpecificInstance("{95738fa6-6255-41b2-a4e7-86210afeb1e9}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.LanguageModelUtilities.IMonitoringUtilities> MonitoringUtilitiesProvider { get; private set; }

        /// <summary>
        /// IDiffGenericComparisonService joins the ProjectCompare members above and is also
        /// requested by an upper-case identifier string.
        /// </summary>
        [InjectSpecificInstance("{6F22383A-E8FE-44B3-A74F-658FADF8824D}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ProjectCompare.IDiffGenericComparisonService> DiffGenericComparisonServiceProvider { get; private set; }

        /// <summary>
        /// The text list object and the text list row below are two independent providers. Nothing
        /// in the bag ties a row to its list, so callers relate them in their own code.
        /// </summary>
        [InjectSpecificInstance("{2BEF0454-1BD3-412a-AC2C-AF0F31DBC40F}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.TextList.ITextListObject2> TextListObjectProvider { get; private set; }

        /// <summary>
        /// Row-level counterpart to TextListObjectProvider, requested by its own mixed-case
        /// identifier string.
        /// </summary>
        [InjectSpecificInstance("{53DA1BE7-AD25-47c3-B0E8-E26286DAD2E0}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.TextList.ITextListRow> TextListRowProvider { get; private set; }

        /// <summary>
        /// IGenericObjectComparer is another ProjectCompare member, requested non-shared by
        /// identifier string.
        /// </summary>
        [InjectSpecificInstance("{29B63106-4A6C-47FC-B174-DD58FAE37383}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ProjectCompare.IGenericObjectComparer> GenericObjectComparerProvider { get; private set; }

        /// <summary>
        /// One of four multiple-instance requests, and like VisualPaintCommandFactoriesProvider it
        /// sets no Optional flag. It stands next to the shared IDeviceRepository, which is
        /// requested by type only.
        /// </summary>
        [InjectMultipleInstances]
        public IMultipleInstancesProvider<PELTELOR.ElreVia.DeviceObject.IDeviceCatalogue5> DeviceCataloguesProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.DeviceObject.IDeviceRepository]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.DeviceObject.IDeviceRepository]</param>
        [InjectSingleInstance(Shared=true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.DeviceObject.IDeviceRepository> DeviceRepositoryProvider { get; private set; }

        /// <summary>
        /// IVisualizationTargetProperties3 sits alongside several target-related members, such as
        /// the available target, target constraints and light target visualization providers, each
        /// held as its own non-shared provider.
        /// </summary>
        [InjectSpecificInstance("{997FEDBB-1888-4256-B61C-2933D8056BFD}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisualizationTargetProperties3> VisualizationTargetPropertiesProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IAvailableTargetConstraintsProvider8]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISingleInstanceProvider`1[PELTELOR.ElreVia.VisualObject.IAvailableTargetConstraintsProvider8]</param>
        [InjectSpecificInstance("{2DC330B9-029D-4EEE-98FD-3E4037CDD3BF}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IAvailableTargetConstraintsProvider8> AvailableTargetConstraintsProviderProvider { get; private set; }

        /// <summary>
        /// IVisuUserMgmtUtilities is requested by string and stands apart from the access-rights
        /// dialog and options helper providers declared earlier.
        /// </summary>
        [InjectSpecificInstance("{977ba4bf-d4ce-4529-99a6-b5ffbf12bf18}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualObject.IVisuUserMgmtUtilities> UtilitiesVisuUserMgmtProvider { get; private set; }

        /// <summary>
        /// The XY chart initialization provider is non-shared, while the XY chart configurator
        /// below is shared. Both come from VisualElem and both use identifier strings.
        /// </summary>
        [InjectSpecificInstance("{C387B6E6-5FD2-4468-875D-03B5F0D6947A}")]
        public ISingleInstanceProvider<PELTELOR.ElreVia.VisualElem.IXYChartElementInitialization> XYChartElementInitializationProvider { get; private set; }

        /// <summary>
        /// One of four InjectSpecificInstance attributes in the class that also set Shared = true.
        /// The other three are ObjectMgrUtilitiesProvider, TextPropertiesServiceProvider and
        /// ManagedLibraryMgrProvider, and all four are typed ISharedSingleInstanceProvider.
        /// </summary>
        [InjectSpecificInstance("{496BBC16-A4E8-4C6B-8ABB-0EF8466E43CA}", Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.VisualElem.IXYChartConfigurator> XYChartConfiguratorProvider { get; private set; }

        /// <param name="PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.LibManObject.IManagedLibraryManager8]">Type: PELTELOR.ElreVia.Core.ComponentModel.ISharedSingleInstanceProvider`1[PELTELOR.ElreVia.LibManObject.IManagedLibraryManager8]</param>
        [InjectSpecificInstance("{2846AD45-4AB1-4511-8FB7-FA0376C588D6}", Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.LibManObject.IManagedLibraryManager8> ManagedLibraryMgrProvider { get; private set; }

        /// <summary>
        /// The only InjectSingleInstance attribute here marked Optional, and it has no Shared flag
        /// and no identifier string, so the request is described by the type argument alone. It is
        /// one of six properties in the class marked Optional.
        /// </summary>
        [InjectSingleInstance(Optional = true)]
        public ISingleInstanceProvider<PELTELOR.ElreVia.ImagePool.IImagePoolUtilitiesExternAccess> ImagePoolUtilitiesExternAccessProvider { get; private set; }

        /// <summary>
        /// A third any-instance request, with no arguments, typed IAnyInstanceProvider for
        /// IDynamicEnumMemberVisibilityChecker.
        /// </summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<PELTELOR.ElreVia.VisualElem.IDynamicEnumMemberVisibilityChecker> AnyDynamicEnumMemberVisibilityCheckerProvider { get; private set; }

        /// <summary>The property view editors by type GUID (030's GenericEditorFactory makes its editors so).</summary>
        [InjectAnyInstance]
        public IAnyInstanceProvider<PELTELOR.ElreVia.PropertyView.IPropertyViewEditor> AnyPropertyViewEditorProvider { get; private set; }

        /// <summary>
        /// The only InjectSingleInstance attribute in the class with no arguments at all, so it is
        /// neither shared nor optional. The request rests entirely on the
        /// IPropertyViewNodeItemFactory type argument.
        /// </summary>
        [InjectSingleInstance]
        public ISingleInstanceProvider<PELTELOR.ElreVia.PropertyView.IPropertyViewNodeItemFactory> PropertyViewNodeItemFactoryProvider { get; private set; }
    }
}
