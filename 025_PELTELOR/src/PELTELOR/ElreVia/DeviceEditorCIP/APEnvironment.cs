/*
 * Gives the CIP device editor static access to host services and factories through one shared
 * DependencyBag. The bag is built on the first read of any APEnvironment member, and its
 * constructor has the component model fill the bag's attributed provider properties. Each member
 * then reads one of those providers. Shared providers are read through Value, the gateway factory
 * lookup goes through TryCreate, and the EDS converter factory goes through Create or TypeGuid.
 * The first member read therefore pays the cost of injecting every provider at once.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditorCIP.EtherNetIP;
using _3S.ElreVia.DeviceEditorCIP.Gateways;

namespace _3S.ElreVia.DeviceEditorCIP {

  internal static class APEnvironment {
    public static IDeviceRepository3 DeviceRepository {
      get {
        return s_bag.Value.DeviceRepositoryProvider.Value;
      }
    }

    public static Guid EdsDeviceDescriptionConverterFactoryTypeGuid {
      get {
        return s_bag.Value.EdsDeviceDescriptionConverterFactoryProvider.TypeGuid;
      }
    }

    public static IWinFormWrapper FrameForm {
      get {
        return s_bag.Value.FrameFormProxy.FrameForm;
      }
    }

    public static IMessageServiceWithKeys MessageService {
      get {
        return s_bag.Value.MessageServiceProvider.Value;
      }
    }

    public static IDeviceManager DeviceMgr {
      get {
        return s_bag.Value.DeviceMgrProvider.Value;
      }
    }

    public static IObjectManager8 ObjectMgr {
      get {
        return s_bag.Value.ObjectMgrProvider.Value;
      }
    }

    public static ENIPScannerNotification ENIPScannerNotification {
      get {
        return s_bag.Value.ENIPScannerNotificationProvider.Value;
      }
    }

    public static IMessageStorage MessageStorage {
      get {
        return s_bag.Value.MessageStorageProvider.Value;
      }
    }

    public static IEngine Engine {
      get {
        return s_bag.Value.EngineProvider.Value;
      }
    }

    public static ILanguageModelManager6 LanguageModelMgr {
      get {
        return s_bag.Value.LanguageModelMgrProvider.Value;
      }
    }

    public static ICompilerVersionManager6 CompilerVersionMgr {
      get {
        return s_bag.Value.CompilerVersionMgrProvider.Value;
      }
    }

    public static IEnumerable<IHiddenObjectAdorner> HiddenObjectAdorners {
      get {
        return s_bag.Value.HiddenObjectAdornersProvider.Value;
      }
    }

    /// <summary>
    /// Unlike the properties, this asks the any-instance provider for a factory matching typeGuid
    /// on every call instead of reading a shared value.
    /// </summary>
    public static ICIPGatewayDeviceFactory TryCreateGatewayDeviceFactory(Guid typeGuid) {
      return s_bag.Value.AnyGatewayDeviceFactoryProvider.TryCreate(typeGuid);
    }

    /// <summary>
    /// Uses the same specific-instance provider whose TypeGuid is exposed above, but calls Create
    /// on it instead of reading a shared Value.
    /// </summary>
    public static IDeviceDescriptionConverterFactory CreateEdsDeviceDescriptionConverterFactory() {
      return s_bag.Value.EdsDeviceDescriptionConverterFactoryProvider.Create();
    }

    /// <summary>
    /// Lazy&lt;T&gt; built from only a factory uses the thread-safe ExecutionAndPublication mode,
    /// so concurrent first reads still build a single bag. If the constructor throws, that
    /// exception is cached and rethrown on every later access.
    /// </summary>
    static Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => {
      return new DependencyBag();
    });
  }

  internal class DependencyBag : IDependencyInjectable {
    public DependencyBag() {
      // Passing this and its runtime type lets the component model set the attributed properties
      // below through their private setters. They stay null until this call assigns them.
      Core.ComponentModel.ComponentModel.Singleton.InjectDependencies(this, GetType());
    }

    /// <summary>
    /// Left empty, because APEnvironment reads the providers on demand and nothing has to run once
    /// injection finishes.
    /// </summary>
    public void InjectionComplete() {
    }

    #region IDependencyInjectable Members

    /// <summary>
    /// Each Shared = true single-instance injection is paired with an
    /// ISharedSingleInstanceProvider, which APEnvironment reads through Value.
    /// </summary>
    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IDeviceManager> DeviceMgrProvider { private set; get; }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgrProvider {
      private set;
      get;
    }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<ENIPScannerNotification> ENIPScannerNotificationProvider {
      private set;
      get;
    }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider {
      private set;
      get;
    }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IEngine> EngineProvider {
      private set;
      get;
    }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<ILanguageModelManager6> LanguageModelMgrProvider {
      private set;
      get;
    }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<ICompilerVersionManager6> CompilerVersionMgrProvider {
      private set;
      get;
    }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceProvider {
      get;
      private set;
    }

    /// <summary>
    /// This is the only injection here marked Optional. The adorners reach callers as an enumerable
    /// read through the provider's Value.
    /// </summary>
    [InjectMultipleInstances(Optional = true, Shared = true)]
    public ISharedMultipleInstancesProvider<IHiddenObjectAdorner> HiddenObjectAdornersProvider {
      private set;
      get;
    }

    [InjectAnyInstance]
    public IAnyInstanceProvider<ICIPGatewayDeviceFactory> AnyGatewayDeviceFactoryProvider {
      private set;
      get;
    }

    [InjectFrameForm]
    public IWinFormWrapperProxy FrameFormProxy {
      private set;
      get;
    }

    /// <summary>
    /// Bound to one specific instance by this GUID string rather than by type alone, and not marked
    /// Shared.
    /// </summary>
    [InjectSpecificInstance("{1ce4a9c1-37d3-496c-9e80-cd99ad3807ee}")]
    public ISingleInstanceProvider<IDeviceDescriptionConverterFactory>
      EdsDeviceDescriptionConverterFactoryProvider { private set; get; }

    [InjectSingleInstance(Shared = true)]
    public ISharedSingleInstanceProvider<IDeviceRepository3> DeviceRepositoryProvider {
      private set;
      get;
    }
    #endregion
  }
}
