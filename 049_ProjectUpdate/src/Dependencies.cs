/*
 * Gives the rest of the update code one static entry point, AP, for the platform services it uses.
 * Dependencies implements IDependencies by forwarding each property to a DependencyBag. The bag's
 * constructor asks the component model to fill its attributed provider properties. Both objects
 * are created lazily, so injection happens only when the first IDependencies member is read, not
 * when AP is first touched. The shortcuts CommandMgr, NextoSystem and PrimaryProject go back
 * through Deps on every call and hold nothing themselves.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Devices;
using CdsObjectsHelper.Editors;
using CdsObjectsHelper.Objects;
using License.OccurrenceRegistry;
using NextoSet;
using NextoSystem;
using Evsatro.DiagramEditor;
using Evsatro.Utilities;
using _3S.ElreVia.Core.Views;

namespace ProjectUpdate
{
    internal static class AP
    {
        /// <summary>
        /// The cast throws InvalidCastException if the engine's command manager does not implement
        /// ICommandManager2.
        /// </summary>
        internal static ICommandManager2 CommandMgr => (ICommandManager2)Deps.Engine.CommandManager;
        /// <summary>
        /// Asks the repository again on every read; nothing is cached here.
        /// </summary>
        internal static INextoSet NextoSystem => Deps.NextoSetRepo.GetNextoSet<INextoTag>();
        internal static IProject PrimaryProject => Deps.Engine.Projects.PrimaryProject;
        internal static IDependencies Deps => LazyDeps.Value;
        /// <summary>
        /// Lazy&lt;T&gt; built with its parameterless constructor uses the thread-safe
        /// ExecutionAndPublication mode, so concurrent first reads still create a single
        /// Dependencies. That object holds no state of its own.
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();
        /// <summary>
        /// Created on the first read of any Dependencies property. Its constructor runs the
        /// injection, so a failure there surfaces from that first property read.
        /// </summary>
        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();

        /// <summary>Map <see cref="DependencyBag"/> members as allowed <see cref="IDependencies"/>.</summary>
        private class Dependencies : IDependencies
        {
            /// <summary>
            /// Every property below goes through LazyBag.Value and then reads the provider's Value
            /// on each access, so callers always reach the bag's injected providers.
            /// </summary>
            public IDeviceFilterFactory DeviceFilterFactory => LazyBag.Value.DeviceFilterFactoryProvider.Value;
            public IDeviceRepository DeviceRepository => LazyBag.Value.DeviceRepositoryProvider.Value;
            public IEditorHelper EditorHelper => LazyBag.Value.EditorHelperProvider.Value;
            public IEngine3 Engine => LazyBag.Value.EngineProvider.Value;
            public IFinderFactory FinderFactory => LazyBag.Value.FinderFactoryProvider.Value;
            /// <summary>
            /// FrameForm comes from the injected frame form proxy rather than a single-instance
            /// provider.
            /// </summary>
            public IWinFormWrapper FrameForm => LazyBag.Value.FrameFormProxy.FrameForm;
            public INextoSetRepository NextoSetRepo => LazyBag.Value.NextoSetRepoProvider.Value;
            public IObjectManager ObjectMgr => LazyBag.Value.ObjectMgrProvider.Value;
            public IOccurrenceRegistryService OccurrenceRegistryService => LazyBag.Value.OccurrenceRegistryServiceProvider.Value;
            public IOnlineManager8 OnlineMgr => LazyBag.Value.OnlineMgrProvider.Value;
            /// <summary>
            /// ProfileName is read from the injected active profile information, not from a
            /// provider.
            /// </summary>
            public string ProfileName => LazyBag.Value.ProfileInformation.ProfileName;
            public IProfileProvider ProjectProfileProvider => LazyBag.Value.ProjectProfileProviderProvider.Value;
            public IRedundancyHelper RedundancyHelper => LazyBag.Value.RedundancyHelperProvider.Value;
            public IStorageFormat StorageFormat => LazyBag.Value.StorageFormatProvider.Value;
            public ITargetHelper TargetHelper => LazyBag.Value.TargetHelperProvider.Value;
            public IEnumerable<IUpdateProjectAction> UpdateProjectActions => LazyBag.Value.UpdateProjectActionsProvider.Value;
            public IEnumerable<IUpdateValidator> UpdateValidators => LazyBag.Value.UpdateValidatorsProvider.Value;
        }

        /// <summary>DependencyBag is the actual Dependency Injection glue, for when we want to self-discover dependencies and use them internally.</summary>
        private class DependencyBag : IDependencyInjectable
        {
            public DependencyBag()
            {
                // Injection runs inside the constructor, so the Lazy hands out the bag only after
                // its properties have been set.
                ComponentModel.Singleton.InjectDependencies(this, GetType());
            }

            /// <summary>
            /// The single-service providers are all requested with Shared = true and Optional =
            /// false.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IDeviceFilterFactory> DeviceFilterFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IDeviceRepository> DeviceRepositoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IEditorHelper> EditorHelperProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IEngine3> EngineProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IFinderFactory> FinderFactoryProvider { get; private set; }
            [InjectFrameForm] public IWinFormWrapperProxy FrameFormProxy { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<INextoSetRepository> NextoSetRepoProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IOccurrenceRegistryService> OccurrenceRegistryServiceProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IOnlineManager8> OnlineMgrProvider { get; private set; }
            [InjectActiveProfile] public IProfileInformation ProfileInformation { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IProfileProvider> ProjectProfileProviderProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IRedundancyHelper> RedundancyHelperProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IStorageFormat> StorageFormatProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<ITargetHelper> TargetHelperProvider { get; private set; }
            /// <summary>
            /// The two multiple-instance providers are the only ones requested with Optional =
            /// true. They feed UpdateProjectActions, which ActionQueueManager groups, and
            /// UpdateValidators.
            /// </summary>
            [InjectMultipleInstances(Shared = true, Optional = true)] public ISharedMultipleInstancesProvider<IUpdateProjectAction> UpdateProjectActionsProvider { get; private set; }
            [InjectMultipleInstances(Shared = true, Optional = true)] public ISharedMultipleInstancesProvider<IUpdateValidator> UpdateValidatorsProvider { get; private set; }

            /// <summary>
            /// Has no work to do after injection, since every service is read later through its
            /// provider.
            /// </summary>
            public void InjectionComplete() { }
        }
    }
}
