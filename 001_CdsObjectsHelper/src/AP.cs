/*
 * Gives the rest of the assembly one static access point, Deps, to the framework services and
 * extension points it uses. Deps is a lazily created Dependencies object. Each of its members
 * reads the matching provider from a lazily created DependencyBag, so nothing is resolved until
 * the first member is used. Building the bag runs the component model's dependency injection over
 * its attributed provider properties. MessageFactory, FinderFactory, VerificationManager and
 * others read their collaborators through Deps, so touching any of those members can trigger that
 * injection.
 */
using System;
using System.Collections.Generic;
using CdsObjectsHelper.Devices;
using CdsObjectsHelper.Editors;
using CdsObjectsHelper.LanguageModel.Services;
using CdsObjectsHelper.Messages;
using CdsObjectsHelper.Objects;
using CdsObjectsHelper.Objects.Services;
using CdsObjectsHelper.Verifications;
using CodeBase.CommonInterfaces;
using CodeObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.LanguageModelUtilities;

namespace CdsObjectsHelper
{
    internal static class AP
    {
        /// <summary>
        /// Returns the same Dependencies instance on every access. Lazy&lt;T&gt; built with its
        /// parameterless constructor creates it once, in its default thread-safe
        /// execution-and-publication mode.
        /// </summary>
        public static IDependencies Deps => LazyDeps.Value;

        /// <summary>
        /// The two lazies are kept separate. Creating Dependencies does no injection; the bag is
        /// only built when a Dependencies member is first read.
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new();
        /// <summary>
        /// Built once on first use through its parameterless constructor, which performs the
        /// injection. Every Dependencies member goes through this single bag instance.
        /// </summary>
        private static readonly Lazy<DependencyBag> LazyBag = new();

        /// <summary>
        /// Forwards each member to the bag's provider on every call instead of caching the result.
        /// What a member returns therefore depends on the provider: Value on shared providers,
        /// Create on the non-shared ones.
        /// </summary>
        private class Dependencies : IDependencies
        {
            public IMessageCategory CompileMessageCategory => LazyBag.Value.CompileMessageCategoryProvider.Value;
            public IEditorHelper EditorHelper => LazyBag.Value.EditorHelperProvider.Value;
            public IEngine Engine => LazyBag.Value.EngineProvider.Value;
            public IEventManager EventMgr => LazyBag.Value.EventMgrProvider.Value;
            public IFinderFactory FinderFactory => LazyBag.Value.FinderFactoryProvider.Value;
            public IGetArrayDimensionEvaluator GetArrayDimensionEvaluator => LazyBag.Value.GetArrayDimensionEvaluatorProvider.Value;
            public ILanguageModelUtilities LanguageModelUtilities => LazyBag.Value.LanguageModelUtilitiesProvider.Value;
            public IMessageFactory MessageFactory => LazyBag.Value.MessageFactoryProvider.Value;
            public IMessageStorage MessageStorage => LazyBag.Value.MessageStorageProvider.Value;
            public IObjectManager ObjectMgr => LazyBag.Value.ObjectMgrProvider.Value;
            public IOnlineManager8 OnlineMgr => LazyBag.Value.OnlineMgrProvider.Value;
            public IRebuildAsIdentifierName RebuildAsIdentifierName => LazyBag.Value.RebuildAsIdentifierNameProvider.Value;
            public ISourcePositionFactory SourcePositionFactory => LazyBag.Value.SourcePositionFactoryProvider.Value;
            public IStubber Stubber => LazyBag.Value.StubberProvider.Value;
            public IValueParser ValueParser => LazyBag.Value.ValueParserProvider.Value;
            /// <summary>
            /// The messager provider is the only single-instance provider declared with Shared =
            /// false. It is read through Create rather than a shared Value, so each call asks the
            /// provider afresh.
            /// </summary>
            public IMessager CreateMessager() => LazyBag.Value.MessagerProvider.Create();
            /// <summary>
            /// Both verifier providers are declared optional and non-shared, and they are asked for
            /// instances on every call rather than once.
            /// </summary>
            public IEnumerable<IOnAfterCompileVerifier> TryCreateAfterCompilerVerifiers() => LazyBag.Value.AfterCompilerVerifiersProvider.Create();
            public IEnumerable<IOnBeforeCompileVerifier> TryCreateBeforeCompilerVerifiers() => LazyBag.Value.BeforeCompilerVerifiersProvider.Create();
            public _3S.ElreVia.Core.Device.IDeviceRepository DeviceRepository => LazyBag.Value.DeviceRepositoryProvider.Value;
            /// <summary>
            /// Unlike the verifiers, device constraint providers come from a shared, optional
            /// multiple-instance provider read through Value.
            /// </summary>
            public IEnumerable<DeviceService.IDeviceConstraintsProvider> DeviceConstraintsProviders => LazyBag.Value.DeviceConstraintsProvidersProvider.Value;
        }

        private class DependencyBag : IDependencyInjectable
        {
            /// <summary>
            /// Hands itself and its runtime type to the component model's injector. The provider
            /// properties have private setters and nothing in this class assigns them, so this call
            /// is the only thing that fills them.
            /// </summary>
            public DependencyBag() => ComponentModel.Singleton.InjectDependencies(this, GetType());

            [InjectMultipleInstances(Shared = false, Optional = true)] public IMultipleInstancesProvider<IOnAfterCompileVerifier> AfterCompilerVerifiersProvider { get; private set; }
            [InjectMultipleInstances(Shared = false, Optional = true)] public IMultipleInstancesProvider<IOnBeforeCompileVerifier> BeforeCompilerVerifiersProvider { get; private set; }
            /// <summary>
            /// Shared single-instance providers like this one are read through Value, and Optional
            /// = false marks each of them as required by the injector.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IMessageCategory> CompileMessageCategoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IEditorHelper> EditorHelperProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IEventManager> EventMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IFinderFactory> FinderFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IGetArrayDimensionEvaluator> GetArrayDimensionEvaluatorProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<ILanguageModelUtilities> LanguageModelUtilitiesProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IMessageFactory> MessageFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider { get; private set; }
            [InjectSingleInstance(Shared = false, Optional = false)] public ISingleInstanceProvider<IMessager> MessagerProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IOnlineManager8> OnlineMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IRebuildAsIdentifierName> RebuildAsIdentifierNameProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<ISourcePositionFactory> SourcePositionFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IStubber> StubberProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<IValueParser> ValueParserProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<_3S.ElreVia.Core.Device.IDeviceRepository> DeviceRepositoryProvider { get; private set; }
            [InjectMultipleInstances(Shared = true, Optional = true)] public ISharedMultipleInstancesProvider<DeviceService.IDeviceConstraintsProvider> DeviceConstraintsProvidersProvider { get; private set; }

            public void InjectionComplete()
            {
            }
        }
    }
}
