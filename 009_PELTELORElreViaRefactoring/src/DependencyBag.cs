/*
 * Gathers the services that the refactoring code needs into one object, and the component model
 * fills its properties while the object is being constructed. Each property has an injection
 * attribute that says what to supply: a single instance found by its interface type, an instance
 * chosen by a fixed identifier string, the frame form, or every registered implementation of an
 * interface. The properties hold providers rather than the services themselves. Nothing in the
 * class calls their private setters, so their values come only through the injection call in the
 * constructor.
 */
using PELTELOR.ElreVia.AutoDeclare;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.ImplementationObject;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.ProjectCompare;
using PELTELOR.ElreVia.STSnippetProvider;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.UserManagement;
namespace PELTELOR.ElreVia.Refactoring {
    internal class DependencyBag : IDependencyInjectable {
        public DependencyBag() {
            // Passing GetType() rather than a fixed type hands the injector the runtime type, so
            // the attributed properties it inspects are those of the actual object.
            ComponentModel.Singleton.InjectDependencies(this, GetType());
        }

        #region IDependencyInjectable Members

        /// <summary>
        /// This is the interface's completion callback, and the bag has no work to do once its
        /// properties are filled.
        /// </summary>
        public void InjectionComplete() {
        }

        #endregion

        /// <summary>
        /// Unlike the other members, this one is filled through a dedicated frame-form attribute
        /// rather than a provider attribute.
        /// </summary>
        [InjectFrameForm]
        public IWinFormWrapperProxy FrameFormProxy { get; private set; }

        /// <summary>
        /// Throughout this class, every attribute with Shared = true goes with an
        /// ISharedSingleInstanceProvider or ISharedMultipleInstancesProvider property type.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceProvider { get; private set; }

        /// <summary>
        /// This is the one provider without Shared = true, and its type is the plain
        /// ISingleInstanceProvider to match. It is chosen by the identifier string instead of by
        /// interface type alone.
        /// </summary>
        [InjectSpecificInstance("{f3878285-8e4f-490b-bb1b-9acbb7eb04db}")]
        public ISingleInstanceProvider<ITextDocument2> TextDocumentProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOnlineManager4> OnlineMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManager15> ObjectMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<RefactoringService> RefactoringServiceProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IUserManagement> UserManagementProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelUtilities> LanguageModelUtilitiesProvider { get; private set; }

        /// <summary>
        /// Services injected by specific instance are tied to their identifier string, so changing
        /// the string selects a different registered implementation even though the interface stays
        /// the same.
        /// </summary>
        [InjectSpecificInstance("{46b78f02-d871-41df-a993-382aff8fc20c}", Shared = true)]
        public ISharedSingleInstanceProvider<ICrossReferenceService4> CrossReferenceServiceProvider { get; private set; }

        [InjectSpecificInstance("{115c3a3d-d8e1-43f8-bd58-a107350fab8f}", Shared = true)]
        public ISharedSingleInstanceProvider<IPrecompileCrossReferenceService2> PrecompileCrossReferenceServiceProvider { get; private set; }

        [InjectSpecificInstance("{6e2568c1-9e75-4f9e-891b-a13cee274f51}", Shared = true)]
        public ISharedSingleInstanceProvider<PELTELOR.ElreVia.AutoDeclare.IAutoDeclareService5> AutoDeclareServiceProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine10> EngineProvider { get; private set; }

        [InjectSpecificInstance("{00b877bd-28d0-4256-8ff8-bc91c9ee47dc}", Shared = true)]
        public ISharedSingleInstanceProvider<IProjectSnapShotService> ProjectSnapShotServiceProvider { get; private set; }

        [InjectSpecificInstance("{9eb8843a-3f6a-48de-9604-18d833b40062}", Shared = true)]
        public ISharedSingleInstanceProvider<IViewFactory> TreeDiffViewFactoryProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelManager22> LanguageModelMgrProvider { get; private set; }

        /// <summary>
        /// These multiple-instance providers are marked Optional, so code that uses them should
        /// expect that no implementation may be registered.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<ISupportExternalRefactoring> SupportExternalRefactoringsProvider { get; private set; }

        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<IAutomaticRefactoringOperationDefiner> AutomaticRefactoringOperationDefinersProvider { get; private set; }

        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<IProvideDependentRefactorings> ProvideDependentRefactoringsProvider { get; private set; }

        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<ISupportEmbeddedExternalRefactoring> SupportEmbeddedExternalRefactoringsProvider { get; private set; }

        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<IRefactoringLanguageModelProvidingObjectNameChecker> RefactoringLanguageModelProvidingObjectNameCheckersProvider { get; private set; }

        /// <summary>
        /// Implementation object factories are collected as a set, like the other extension points
        /// above, rather than resolved to a single instance.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<IImplementationObjectFactory> ImplementationObjectFactoriesProvider { get; private set; }

        [InjectSpecificInstance("{A74FEBE2-C68C-48be-868E-A2DBD099AD27}", Shared = true)]
        public ISharedSingleInstanceProvider<ISTSnippetProvider> STSnippetProviderProvider { get; private set; }

        /// <summary>
        /// Like the other type-resolved services, only the versioned interface name determines
        /// which registered service this provider resolves to.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ICompilerVersionManager6> CompilerVersionMgrProvider { get; private set; }
    }
}
