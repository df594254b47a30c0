/*
 * Gives this assembly static access to its injected services. The first read of Deps builds the
 * Dependencies facade. The first read of any facade property builds the DependencyBag, whose
 * constructor asks the component model singleton to fill its provider properties. NextoSystem
 * looks up the INextoTag set through the repository again on every read.
 */
using _3S.ElreVia.Core.ComponentModel;
using CdsObjectsHelper.Devices;
using NextoSet;
using System;

namespace NextoSystem {
  internal static class AP {
    public static IDependencies Deps => LazyDeps.Value;
    public static INextoSet NextoSystem => Deps.NextoSetRepo.GetNextoSet<INextoTag>();
    /// <summary>
    /// Lazy with its default constructor creates each value at most once, even under concurrent
    /// first access.
    /// </summary>
    private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();
    private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();
    private class Dependencies : IDependencies {
      public INextoSetRepository NextoSetRepo =>
        AP.LazyBag.Value.NextoSetRepoProvider.Value;
      public IParameterHelper ParameterHelper =>
        AP.LazyBag.Value.ParameterHelperProvider.Value;
      /// <summary>
      /// Create runs again on every read, so each read returns a fresh enumeration, unlike the two
      /// single-instance providers.
      /// </summary>
      public System.Collections.Generic.IEnumerable<NextoVickie.IVickieSetDefinitionInitializer> VickieSetDefinitionInitializers =>
        AP.LazyBag.Value.VickieSetDefinitionInitializersProvider.Create();
    }
    private class DependencyBag : IDependencyInjectable {
      [InjectSingleInstance(Shared = true, Optional = false)]
      public ISharedSingleInstanceProvider<INextoSetRepository> NextoSetRepoProvider { get; private set; }
      [InjectSingleInstance(Shared = true, Optional = false)]
      public ISharedSingleInstanceProvider<IParameterHelper> ParameterHelperProvider { get; private set; }
      [InjectMultipleInstances(Shared = false, Optional = true)]
      public IMultipleInstancesProvider<NextoVickie.IVickieSetDefinitionInitializer> VickieSetDefinitionInitializersProvider { get; private set; }
      public DependencyBag() =>
        ComponentModel.Singleton.InjectDependencies(this, GetType());
      public void InjectionComplete() { }
    }
  }
}
