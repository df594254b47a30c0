using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Static access point of the element plug-in to the environment's services. The visualisation
    /// plug-ins build as one assembly, so the members go through the editor's lazily built
    /// DependencyBag, which injects these services.
    /// </summary>
    static class APEnvironment
    {
        public static PELTELOR.ElreVia.ObjectManagerUtilities.IObjectManagerUtilities3 ObjectManagerUtilities { get { return s_bag.Value.ObjectMgrUtilitiesProvider.Value; } }

        public static IEngine9 Engine { get { return s_bag.Value.EngineProvider.Value; } }

        public static IVisualizationProfileManager5 VisualProfileMgr { get { return s_bag.Value.VisualProfileMgrProvider.Value; } }

        /// <summary>A new helper reading the texts of one library in the active profile.</summary>
        public static IVisualizationTextsLocalization CreateActiveProfileLocalizationHelper() { return s_bag.Value.TextLocalizationHelperProvider.Create(); }

        public static PELTELOR.ElreVia.Core.LanguageModel.ICompilerVersionManager6 CompilerVersionMgr { get { return s_bag.Value.CompilerVersionMgrProvider.Value; } }

        public static IVisualElementRepository VisualElementRepository { get { return s_bag.Value.VisualElementRepositoryProvider.Value; } }

        public static PELTELOR.ElreVia.Core.Objects.IObjectManager8 ObjectMgr { get { return s_bag.Value.ObjectMgrProvider.Value; } }

        public static PELTELOR.ElreVia.InputAssistant.IInputAssistantService CreateInputAssistantService() { return s_bag.Value.InputAssistantServiceProvider.Create(); }

        public static PELTELOR.ElreVia.ImagePool.IImagePoolUtilitiesExternAccess CreateImagePoolUtilitiesExternAccess() { return s_bag.Value.ImagePoolUtilitiesExternAccessProvider.Create(); }

        public static IMessageService MessageService { get { return Engine.MessageService; } }

        public static PELTELOR.ElreVia.VisualStyles.IStyleUtilities2 StyleUtilities { get { return s_bag.Value.StyleUtilitiesProvider.Create(); } }

        /// <summary>A new checker of the type GUID, or null where none is registered under it.</summary>
        public static IDynamicEnumMemberVisibilityChecker TryCreateDynamicEnumMemberVisibilityChecker(System.Guid typeGuid) { return s_bag.Value.AnyDynamicEnumMemberVisibilityCheckerProvider.TryCreate(typeGuid); }

        /// <summary>A text list, through which the text lists an object can use are found.</summary>
        public static PELTELOR.ElreVia.TextList.ITextListObject2 CreateTextList() { return s_bag.Value.TextListObjectProvider.Create(); }

        /// <summary>The frame's main window, or null before there is one.</summary>
        public static System.Windows.Forms.Control FrameForm
        {
            get
            {
                System.Windows.Forms.IWin32Window frame = s_bag.Value.FrameFormProxy.FrameForm;
                return frame == null ? null : System.Windows.Forms.Control.FromHandle(frame.Handle);
            }
        }

        /// <summary>A new checker of the key names typed for hotkeys.</summary>
        public static PELTELOR.ElreVia.VisualObject.IHotkeysNameChecker CreateHotkeysNameChecker() { return s_bag.Value.HotkeysNameCheckerProvider.Create(); }

        /// <summary>A new instance of each input action factory installed.</summary>
        public static System.Collections.Generic.IEnumerable<IInputActionFactory> CreateInputActionFactories() { return s_bag.Value.InputActionFactoriesProvider.Create(); }

        /// <summary>A new property view editor of the type GUID, or null where none is registered under it.</summary>
        public static PELTELOR.ElreVia.PropertyView.IPropertyViewEditor CreatePropertyViewEditor(System.Guid guid) { return s_bag.Value.AnyPropertyViewEditorProvider.TryCreate(guid); }

        /// <summary>The property view's factory of nodes and items.</summary>
        public static PELTELOR.ElreVia.PropertyView.IPropertyViewNodeItemFactory CreatePropertyViewNodeItemFactory() { return s_bag.Value.PropertyViewNodeItemFactoryProvider.Create(); }

        static System.Lazy<PELTELOR.ElreVia.VisualEditor.DependencyBag> s_bag = new System.Lazy<PELTELOR.ElreVia.VisualEditor.DependencyBag>(() => new PELTELOR.ElreVia.VisualEditor.DependencyBag());
    }
}
