/*
 * Collects the Ethernet connectors under a device, together with those of their editors that are
 * open, into an EthConnectorInfo. For each connector reference it prefers the binding held by an
 * open EthConnectorControl and otherwise asks the binding factory, then lets the connectors
 * factory group the bindings by id. The id size comes from the factory for a parent reference, or
 * is fixed at 2 on the NX5000 path, and the cached variants reuse one result per parent reference
 * through the temporary cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using CodeBase.Helper;
using CodeObject;
using Evsatro.DiagramEditor.Components.Ethernet.ModulePages;

namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers {
  internal class EthernetVerifierHelper {

    private readonly Factories factories;

    public EthernetVerifierHelper(DeviceBinding.IDeviceAdapter adapter) {
      factories = new Factories(adapter);
    }

    public EthConnectorsFactory EthConnectorsFactory {
      get { return factories.EthConnectorsFactory; }
    }

    public EthConnectorBindFactory EthConnectorBindFactory {
      get { return factories.EthConnectorBindFactory; }
    }

    public EthConnectorInfo GetEthConnectorInfosToNX5000From(IMetaObjectStub referenceStub) {
      // Fixed here, whereas the parent-based overload asks EthConnectorsFactory for it.
      var idSize = 2;
      var ethConnectors = EthConnectorHelper.GetEthConnectorsStubsToNX500From(referenceStub);
      var ethConnectorsRefs = ethConnectors.Select(ObjectRef.ToObjectRef).ToArray();
      return GetEthConnectorInfos(idSize, ethConnectorsRefs);
    }

    public EthConnectorInfo GetEthConnectorInfos(ObjectRef parentRef) {
      var idSize = EthConnectorsFactory.GetIdSize(parentRef);
      var ethConnectorsRefs = EthConnectorHelper.GetEthConnectorsRefsFromParent(parentRef).ToArray();
      return GetEthConnectorInfos(idSize, ethConnectorsRefs);
    }

    public EthConnectorInfo GetEthConnectorInfosCached(ObjectRef parentRef) {
      // Keyed by parentRef, so repeated calls reuse one computed EthConnectorInfo for as long as
      // the temporary cache keeps it.
      return Utility.TempCache.GetValue(parentRef, GetEthConnectorInfos);
    }

    public EthConnectorInfo GetEthConnectorInfosCached(EthConnectorBinding ethConnectorBind) {
      var parentRef = ObjectRef.ToObjectRef(GetParentStub(ethConnectorBind));
      return GetEthConnectorInfosCached(parentRef);
    }

    public static IMetaObjectStub GetParentStub(EthConnectorBinding ethConnectorBind) {
      // A null binding gives a null stub rather than an exception.
      if (ethConnectorBind == null) return null;
      var metaObject = ethConnectorBind.MetaObject;
      return Stubber.ToStub(metaObject.ProjectHandle, metaObject.ParentObjectGuid);
    }

    public static Dictionary<ObjectRef, EthConnectorControl> GetEthConnectorControlsByObjRef(ObjectRef[] ethConnectorsRefs) {
      var result = new Dictionary<ObjectRef, EthConnectorControl>();
      if (ethConnectorsRefs == null) return result;

      // Only device editor frames whose editor is one of the given references and that contain an
      // EthConnectorControl make it into the map; null input gives an empty map.
      var deviceEditorFrames = AP.Frame.GetViews().OfType<IDeviceEditorFrame2>();
      foreach (var deviceEditorFrame in deviceEditorFrames) {
        var objectRef = ObjectRef.ToObjectRef(deviceEditorFrame.Editor);
        if (ethConnectorsRefs.Contains(objectRef)) {
          var ethConnectorControl = DeviceEditorViewHelper.FindDeviceEditorControl<EthConnectorControl>(deviceEditorFrame);
          if (ethConnectorControl != null)
            result.Add(objectRef, ethConnectorControl);
        }
      }
      return result;
    }

    public IDictionary<int, EthConnectorBinding> GetEthConnectorBindsByIdFromEditors(ObjectRef[] ethConnectorsRefs,
                                                                                          Dictionary<ObjectRef, EthConnectorControl> ethConnectorControlsByObjRef) {
      if (ethConnectorsRefs == null || ethConnectorControlsByObjRef == null)
        return new Dictionary<int, EthConnectorBinding>();
      // A binding from an open editor control wins over the factory's, so the result follows what
      // the editor holds.
      var ethConnectorsBinds = ethConnectorsRefs.Select(ethConnectorRef => {
        EthConnectorControl ethConnectorControl;
        if (ethConnectorControlsByObjRef.TryGetValue(ethConnectorRef, out ethConnectorControl))
          return ethConnectorControl.EthConnectorBinding;
        return EthConnectorBindFactory.GetEthConnectorBind(ethConnectorRef);
      });
      return EthConnectorsFactory.GetEthConnectorBindsById(ethConnectorsBinds);
    }

    /// <summary>
    /// The control map is built once and used both to pick bindings and as the control list of the
    /// result, so both reflect the same set of open editors.
    /// </summary>
    private EthConnectorInfo GetEthConnectorInfos(int idSize, ObjectRef[] ethConnectorsRefs) {
      var ethConnectorControlsByObjRef = GetEthConnectorControlsByObjRef(ethConnectorsRefs);
      var ethConnectorBindsById = GetEthConnectorBindsByIdFromEditors(ethConnectorsRefs, ethConnectorControlsByObjRef);
      var ethConnectors = new EthConnectors(ethConnectorBindsById, idSize);
      var ethConnectorControls = ethConnectorControlsByObjRef.Values;
      return new EthConnectorInfo(ethConnectors, ethConnectorControls);
    }
  }
}
