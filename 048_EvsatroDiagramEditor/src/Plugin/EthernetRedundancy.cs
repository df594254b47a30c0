/*
 * Keeps Ethernet redundancy settings consistent for devices with an NX5000 and for CPUs listed in
 * ListCPUAccept, by reacting to object manager events. ObjectMgr_ObjectModified only records work:
 * it queues a device guid in guidMasterEthernet and raises the static _modifiedEthernet flag.
 * OnApplicationIdle later drains that queue and calls OnObjectModified for each guid, which syncs
 * diagnostic address parameters, reconciles device-level values with each master connector's
 * redundancy flag, and runs SetRedundancy to check rack neighbours and copy IPv4 settings onto a
 * partner. While OnObjectModified runs, _inEthernetRedundancy stops the device-level queueing path
 * from re-queueing its own edits. Removal events unlink partners before a device goes and refresh
 * every NX5000's offsets afterwards, and OnModifiedFastDiag separately rounds an odd mapped
 * address up to even.
 */
namespace Evsatro.DiagramEditor.Plugin {
  using System;
  using System.Collections.Generic;
  using System.Globalization;

  using Key;

  using Evsatro.Devices;
  using Evsatro.Devices.Configurations.Helpers;
  using Evsatro.Devices.DeviceData;
  using Evsatro.Devices.DeviceData.DevicesBase;
  using Evsatro.Devices.DeviceData.Modules;
  using Evsatro.Devices.ShapeControllers.Modules;
  using Evsatro.Devices.ProjectUpdate;
  using Evsatro.Resources;
  using Evsatro.Utilities;
  using Evsatro.Utilities.IecVar;

  using _3S.ElreVia.Core;
  using _3S.ElreVia.Core.Components;
  using _3S.ElreVia.Core.Objects;
  using _3S.ElreVia.Core.Project;
  using _3S.ElreVia.DeviceObject;

  /// <summary>
  /// Class responsible for checking the modification of a configuration device for Ethernet redundancy
  /// </summary>
  [TypeGuid("{C6593865-4572-433F-81F1-4EC72064FC64}")]
  [SystemInterface("EthernetRedundancy")]
  public class EthernetRedundancy {
    #region FIELDS

    /// <summary>
    /// Object responsible for notifying changes to the Ethernet devices
    /// </summary>
    private static bool _modifiedEthernet = false;

    /// <summary>
    /// fild responsible for saying that the modification is from the Ethernet redundancy function
    /// </summary>
    private bool _inEthernetRedundancy = false;

    /// <summary>
    /// List containing the guids of the master modules
    /// </summary>
    private List<Guid> guidMasterEthernet = new List<Guid>();

    #endregion

    #region CONSTRUCTOR

    /// <summary>
    /// Registers five handlers: four on object manager events and one on WinForms Application.Idle.
    /// OnModifiedFastDiag and ObjectMgr_ObjectModified both listen to ObjectModified: the first
    /// edits addresses at once, while the second only queues work for the idle handler.
    /// </summary>
    public EthernetRedundancy() {
      ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(this.OnModifiedFastDiag);
      ObjectMgr.ObjectModified += new ObjectModifiedEventHandler(this.ObjectMgr_ObjectModified);
      ObjectMgr.ObjectRemoving += new ObjectCancelEventHandler(this.ObjectMgr_ObjectRemoving);
      ObjectMgr.ObjectRemoved += new ObjectRemovedEventHandler(this.ObjectMgr_ObjectRemoved);
      // Queued modifications are handled on Idle, so several modification events in a row lead to
      // one verification pass per queued device rather than one pass per event.
      System.Windows.Forms.Application.Idle += new EventHandler(this.OnApplicationIdle);
    }

    #endregion

    #region PROPERTIES

    /// <summary>
    /// Object responsible for notifying changes to the Ethernet devices
    /// </summary>
    /// <value>true/false</value>
    public static bool ModifiedEthernet {
      // The flag is static and shared by all instances, while guidMasterEthernet belongs to each
      // instance. Code outside this class can therefore read or raise the flag that
      // OnApplicationIdle tests, but it cannot add guids to the queue.
      get { return _modifiedEthernet; }
      set { _modifiedEthernet = value; }
    }

    #endregion

    /// <summary>
    /// Method that applies the rules of redundancy in the device.
    /// </summary>
    /// <param name="deviceMaster">Device to be verified</param>
    public static void SetRedundancy(IDeviceObject deviceMaster) {
      // A null device returns with nothing changed. Otherwise at most one of the two branches
      // below runs, and the NX5000 test comes first, so a device matching both tests is handled as
      // NX5000.
      if (deviceMaster == null)
        return;

      #region This device is NX5000

      // NX5000 branch: for each master connector whose redundancy flag is on, the module at the
      // next rack address is examined. A rejection switches the flag off, resets the two
      // device-level parameters to their defaults and shows an error. An accepted neighbour
      // receives this module's IPv4 settings on its master connector.
      if (CoDeSysDeviceHelper.HasNX5000(deviceMaster)) {
        // modified decides whether devModified is committed as changed at the end. erros records
        // that a rejection was already reported, so the "no next module" error below is not shown
        // on top of it.
        bool modified = false;
        bool erros = false;
        // Every edit in this branch goes through objects fetched with GetObjectToModify and is
        // then passed to ObjectMgr.SetObject together with a flag computed here that says whether
        // anything was changed.
        IMetaObject devModified = ObjectMgr.GetObjectToModify(deviceMaster.MetaObject);
        // This value is parsed as an invariant-culture integer and compared with Rack.TotalSlots
        // and with other devices' values under the same id, offset by the NX5000 slot count. If
        // the parameter is missing, the branch only commits devModified unchanged.
        IParameter oldNetworkRedundancyCurrentIlogicAddressParameter = ParameterHelper.GetConnectorParameter(0x4011_0000, (devModified.Object as IDeviceObject).Connectors[0]);
        if (oldNetworkRedundancyCurrentIlogicAddressParameter != null) {
          // These two device-level values are reset to their defaults on every rejection. Either
          // one may be null, which is why each reset is guarded separately.
          IParameter networkRedundancyParameter = ParameterHelper.GetConnectorParameter(0x8000_0006, (devModified.Object as IDeviceObject).Connectors[0]);
          IParameter rackPositionParameter = ParameterHelper.GetConnectorParameter(0x8000_000A, (devModified.Object as IDeviceObject).Connectors[0]);

          // Each sub-object is opened for modification and committed at the end of its own
          // iteration, even when nothing in it changed.
          foreach (var subDevice in devModified.SubObjectGuids) {
            IMetaObject subDeviceModified = ObjectMgr.GetObjectToModify(deviceMaster.MetaObject.ProjectHandle, subDevice);
            bool modifiedSubDevice = false;
            // The device is looked up from devModified and not from the sub-object, so it is the
            // same on every iteration. It only supplies Rack for the last-in-rack test.
            var device = Configuration.FindDevice(devModified) as ModuleDataBase;
            // Only explicit connectors are examined. Any other sub-object goes straight to the
            // SetObject call with modifiedSubDevice still false.
            if (typeof(IExplicitConnector).IsAssignableFrom(subDeviceModified.Object.GetType())) {
              IExplicitConnector connector = subDeviceModified.Object as IExplicitConnector;
              // 60000 is the same value as the 0x0000_EA60 written elsewhere in this file.
              // Together with the Master role, it picks the connector whose IPv4 parameters are
              // read below.
              if (connector.ModuleType.Equals(60000) && connector.ConnectorRole.Equals(ConnectorRole.Master)) {
                // ipv4TCPRedundancy controls whether the check runs at all. The other eight values
                // are sources that are copied to the neighbour when a partner is accepted.
                IParameter ipv4TCPRedundancy = ParameterHelper.GetConnectorParameter(0x0000_0006, connector);
                IParameter ipv4CPUIP1 = ParameterHelper.GetConnectorParameter(0x0000_000E, connector);
                IParameter ipv4SubNet1 = ParameterHelper.GetConnectorParameter(0x0000_0001, connector);
                IParameter ipv4CPUIP2 = ParameterHelper.GetConnectorParameter(0x0000_000D, connector);
                IParameter ipv4SubNet2 = ParameterHelper.GetConnectorParameter(0x0000_0002, connector);
                IParameter ipv4TrafficUnit = ParameterHelper.GetConnectorParameter(0x0000_0003, connector);
                IParameter ipv4Gateway = ParameterHelper.GetConnectorParameter(0x0000_0004, connector);
                IParameter ipv4Multicast = ParameterHelper.GetConnectorParameter(0x0000_0005, connector);
                IParameter ipv4TTL = ParameterHelper.GetConnectorParameter(0x0000_0011, connector);

                // A missing flag skips the check. bool.Parse accepts "True" or "False" in any
                // letter case, so the upper-case text this file writes back still reads as false.
                if (ipv4TCPRedundancy != null && bool.Parse(ipv4TCPRedundancy.Value)) {
                  // networkRedundantAssociateDevice is the neighbour that will receive the copied
                  // settings. haveCollision marks that a free neighbour was found, and
                  // lastModuleInTheRack skips the neighbour search entirely.
                  IDeviceObject networkRedundantAssociateDevice = null;
                  bool haveCollision = false;
                  bool lastModuleInTheRack = false;

                  // Example: with Slots 2 and an address value of 10, the module is last when
                  // TotalSlots is 12, so no module can follow it. If device or its Rack is null,
                  // the module is never treated as last.
                  if (device != null && device.Rack != null
                    && int.Parse(oldNetworkRedundancyCurrentIlogicAddressParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + (int)new NX5000().Slots == device.Rack.TotalSlots)
                    lastModuleInTheRack = true;

                  // Scans every device in the project for another NX5000 whose address value
                  // equals this module's address plus the NX5000 slot count, that is, the next
                  // position.
                  if (!lastModuleInTheRack)
                    foreach (IDeviceObject device2 in ObjectMgrHelper.FindAllObjects<IDeviceObject>(deviceMaster.MetaObject.ProjectHandle)) {
                      if (device2.MetaObject.ObjectGuid != deviceMaster.MetaObject.ObjectGuid && CoDeSysDeviceHelper.HasNX5000(device2)) {
                        // rackPositionToRead holds the neighbour's parameter with id 0x8000_0006,
                        // the same id as networkRedundancyParameter here, not the
                        // rackPositionParameter id. Its value of "0" or "1" selects which of the
                        // two outcomes below applies.
                        IParameter rackToRead = ParameterHelper.GetConnectorParameter(0x4011_0000, device2.Connectors[0]);
                        IParameter rackPositionToRead = ParameterHelper.GetConnectorParameter(0x8000_0006, device2.Connectors[0]);

                        // Next-address neighbour whose value is "0": it is accepted as the partner
                        // unless its first sub-object already has children of its own.
                        if (int.Parse(oldNetworkRedundancyCurrentIlogicAddressParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + (int)new NX5000().Slots == int.Parse(rackToRead.Value, NumberStyles.Integer, CultureInfo.InvariantCulture)
                          && rackPositionToRead.Value == "0") {
                          haveCollision = true;
                          // The neighbour's first sub-object is read as an explicit connector. If
                          // it has any sub-objects, the pairing is refused: the redundancy flag is
                          // switched off, both device-level values are reset, the error is shown,
                          // and the scan stops.
                          if (((IExplicitConnector)ObjectMgr.GetObjectToRead(device2.MetaObject.ProjectHandle, device2.MetaObject.SubObjectGuids[0]).Object).MetaObject.SubObjectGuids.Length != 0) {
                            haveCollision = false;
                            erros = true;
                            modifiedSubDevice = true;
                            modified = true;
                            // false.ToString() gives "False". Upper-casing it with the invariant
                            // culture stores "FALSE".
                            ipv4TCPRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);
                            if (networkRedundancyParameter != null) {
                              networkRedundancyParameter.Value = networkRedundancyParameter.DefaultValue;
                            }
                            if (rackPositionParameter != null) {
                              rackPositionParameter.Value = rackPositionParameter.DefaultValue;
                            }

                            VeltebexMessageBox.ShowError(Strings.ProfibusRedundancy_Right_Side);
                            // After this break, haveCollision is false and erros is true, so none
                            // of the three follow-up branches below run.
                            break;
                          }

                          // Coverage between ETH and Profibus
                          IParameter protocolEnable = null;
                          // protocolEnable ends up holding the parameter of the last matching
                          // master connector found. If that parameter is true, an error is shown,
                          // but the pairing still goes ahead.
                          foreach (IExplicitConnector connectorLocal in ParameterHelper.GetExplicitConnectors(device2)) {
                            if (connectorLocal.ModuleType == 0x0000_EA60 && connectorLocal.ConnectorRole == ConnectorRole.Master) {
                              protocolEnable = ParameterHelper.GetConnectorParameter(0x0000_0006, connectorLocal);
                            }
                          }
                          if (protocolEnable != null && bool.Parse(protocolEnable.Value)) {
                            VeltebexMessageBox.ShowError(Strings.ProjectConstraintsVerifier_Profius_TwoModules);
                          }

                          // If several devices match, the last one scanned becomes the partner.
                          networkRedundantAssociateDevice = device2;
                        }

                        // Next-address neighbour whose value is "1": the module's redundancy is
                        // rejected and reset. The scan still continues, so a later matching device
                        // can set haveCollision again.
                        if (int.Parse(oldNetworkRedundancyCurrentIlogicAddressParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) + (int)new NX5000().Slots == int.Parse(rackToRead.Value, NumberStyles.Integer, CultureInfo.InvariantCulture)
                         && rackPositionToRead.Value == "1") {
                          haveCollision = false;
                          erros = true;
                          modifiedSubDevice = true;
                          modified = true;
                          ipv4TCPRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);
                          if (networkRedundancyParameter != null) {
                            networkRedundancyParameter.Value = networkRedundancyParameter.DefaultValue;
                          }
                          if (rackPositionParameter != null) {
                            rackPositionParameter.Value = rackPositionParameter.DefaultValue;
                          }

                          VeltebexMessageBox.ShowError(Strings.EthernetRedundancy_NextModuleIsTrue);
                        }

                      }
                    }

                // The three outcomes exclude one another: last in the rack, no free neighbour with
                // no earlier error, or a partner found to receive the settings.
                if (lastModuleInTheRack) {
                  erros = true;
                  modifiedSubDevice = true;
                  modified = true;
                  ipv4TCPRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);
                  if (networkRedundancyParameter != null) {
                    networkRedundancyParameter.Value = networkRedundancyParameter.DefaultValue;
                  }
                  if (rackPositionParameter != null) {
                    rackPositionParameter.Value = rackPositionParameter.DefaultValue;
                  }
                  VeltebexMessageBox.ShowError(Strings.EthernetRedundancy_LastModuleInTheRack);
                }
                else if (!haveCollision && !erros) {
                  // Reached when the scan found no free neighbour and reported no other error. The
                  // message is formatted with the literal text "NX5000".
                  erros = true;
                  modifiedSubDevice = true;
                  modified = true;
                  ipv4TCPRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);
                  if (networkRedundancyParameter != null) {
                    networkRedundancyParameter.Value = networkRedundancyParameter.DefaultValue;
                  }
                  if (rackPositionParameter != null) {
                    rackPositionParameter.Value = rackPositionParameter.DefaultValue;
                  }

                  VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.Redundancy_NoNextModule, "NX5000"));
                }
                else if (haveCollision && networkRedundantAssociateDevice != null) {
                  // The partner is opened for modification on its own and committed after all of
                  // its sub-objects. modifiedDevice tracks only changes to its two device-level
                  // values.
                  IMetaObject devModifiedCollision = ObjectMgr.GetObjectToModify(networkRedundantAssociateDevice.MetaObject);
                  bool modifiedDevice = false;
                  IParameter networkRedundancyParameterCollision = ParameterHelper.GetConnectorParameter(0x8000_0006, (devModifiedCollision.Object as IDeviceObject).Connectors[0]);
                  IParameter rackPositionParameterCollision = ParameterHelper.GetConnectorParameter(0x8000_000A, (devModifiedCollision.Object as IDeviceObject).Connectors[0]);
                  foreach (Guid subDeviceMaster in devModifiedCollision.SubObjectGuids) {
                    IMetaObject subDeviceModifiedMaster = ObjectMgr.GetObjectToModify(devModifiedCollision.ProjectHandle, subDeviceMaster);
                    bool modifiedSubDeviceMaster = false;
                    if (typeof(IExplicitConnector).IsAssignableFrom(subDeviceModifiedMaster.Object.GetType())) {
                      IExplicitConnector connectorMaster = subDeviceModifiedMaster.Object as IExplicitConnector;
                      if (connectorMaster.ModuleType.Equals(60000) && connectorMaster.ConnectorRole.Equals(ConnectorRole.Master)) {
                        IParameter ipv4TCPRedundancyMaster = ParameterHelper.GetConnectorParameter(0x0000_0006, connectorMaster);
                        IParameter ipv4CPUIP1Master = ParameterHelper.GetConnectorParameter(0x0000_000E, connectorMaster);
                        IParameter ipv4SubNet1Master = ParameterHelper.GetConnectorParameter(0x0000_0001, connectorMaster);
                        IParameter ipv4CPUIP2Master = ParameterHelper.GetConnectorParameter(0x0000_000D, connectorMaster);
                        IParameter ipv4SubNet2Master = ParameterHelper.GetConnectorParameter(0x0000_0002, connectorMaster);
                        IParameter ipv4TrafficUnitMaster = ParameterHelper.GetConnectorParameter(0x0000_0003, connectorMaster);
                        IParameter ipv4GatewayMaster = ParameterHelper.GetConnectorParameter(0x0000_0004, connectorMaster);
                        IParameter ipv4MulticastMaster = ParameterHelper.GetConnectorParameter(0x0000_0005, connectorMaster);
                        IParameter ipv4TTLMaster = ParameterHelper.GetConnectorParameter(0x0000_0011, connectorMaster);

                        // Copying only happens while the partner's
                        // networkRedundancyParameterCollision is "0". The test is repeated for
                        // each sub-object, so every master connector on the partner receives the
                        // copy.
                        if (networkRedundancyParameterCollision != null && networkRedundancyParameterCollision.Value == "0") {
                          // The partner's own redundancy flag is forced off while it takes over
                          // this module's settings.
                          if (ipv4TCPRedundancyMaster != null && bool.Parse(ipv4TCPRedundancyMaster.Value)) {
                            modifiedSubDeviceMaster = true;
                            ipv4TCPRedundancyMaster.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);
                          }
                          // Each setting is copied only when both sides exist and differ, so
                          // modifiedSubDeviceMaster stays false when the partner already matches.
                          if (ipv4CPUIP1 != null && ipv4CPUIP1Master != null && ipv4CPUIP1Master.Value != ipv4CPUIP1.Value) {
                            modifiedSubDeviceMaster = true;
                            ipv4CPUIP1Master.Value = ipv4CPUIP1.Value;
                          }
                          if (ipv4SubNet1 != null && ipv4SubNet1Master != null && ipv4SubNet1Master.Value != ipv4SubNet1.Value) {
                            modifiedSubDeviceMaster = true;
                            ipv4SubNet1Master.Value = ipv4SubNet1.Value;
                          }
                          if (ipv4CPUIP2 != null && ipv4CPUIP2Master != null && ipv4CPUIP2Master.Value != ipv4CPUIP2.Value) {
                            modifiedSubDeviceMaster = true;
                            ipv4CPUIP2Master.Value = ipv4CPUIP2.Value;
                          }
                          if (ipv4SubNet2 != null && ipv4SubNet2Master != null && ipv4SubNet2Master.Value != ipv4SubNet2.Value) {
                            modifiedSubDeviceMaster = true;
                            ipv4SubNet2Master.Value = ipv4SubNet2.Value;
                          }
                          if (ipv4TrafficUnit != null && ipv4TrafficUnitMaster != null && ipv4TrafficUnitMaster.Value != ipv4TrafficUnit.Value) {
                            modifiedSubDeviceMaster = true;
                            ipv4TrafficUnitMaster.Value = ipv4TrafficUnit.Value;
                          }
                          if (ipv4Gateway != null && ipv4GatewayMaster != null && ipv4GatewayMaster.Value != ipv4Gateway.Value) {
                            modifiedSubDeviceMaster = true;
                            ipv4GatewayMaster.Value = ipv4Gateway.Value;
                          }
                          if (ipv4Multicast != null && ipv4MulticastMaster != null && ipv4MulticastMaster.Value != ipv4Multicast.Value) {
                            modifiedSubDeviceMaster = true;
                            ipv4MulticastMaster.Value = ipv4Multicast.Value;
                          }

                          if (networkRedundancyParameterCollision.Value != "0") {
                            modifiedDevice = true;
                            networkRedundancyParameterCollision.Value = "0";
                          }
                          // The partner's rackPositionParameterCollision becomes "1". Further
                          // down, this module's rackPositionParameter may become "0".
                          if (rackPositionParameterCollision != null && rackPositionParameterCollision.Value != "1") {
                            modifiedDevice = true;
                            rackPositionParameterCollision.Value = "1";
                          }
                          // TTL is compared ignoring letter case, through invariant upper-casing,
                          // and is stored in upper case.
                          if (ipv4TTLMaster != null && ipv4TTLMaster.Value.ToUpper(CultureInfo.InvariantCulture) != ipv4TTL.Value.ToUpper(CultureInfo.InvariantCulture)) {
                            modifiedSubDeviceMaster = true;
                            ipv4TTLMaster.Value = ipv4TTL.Value.ToUpper(CultureInfo.InvariantCulture);
                          }
                        }
                      }
                    }
                    // Each of the partner's sub-objects is committed, whether or not it was a
                    // matching connector.
                    ObjectMgr.SetObject(subDeviceModifiedMaster, modifiedSubDeviceMaster);
                  }
                  // This module's rackPositionParameter is forced to "0" only when its
                  // networkRedundancyParameter is already "1". SetRedundancy itself only ever
                  // resets that parameter to its default.
                  if (networkRedundancyParameter != null && networkRedundancyParameter.Value == "1" && rackPositionParameter != null && rackPositionParameter.Value != "0") {
                    modified = true;
                    rackPositionParameter.Value = "0";
                  }
                  ObjectMgr.SetObject(devModifiedCollision, modifiedDevice);
                }
                }
              }
            }

            // modifiedSubDevice is reset at the start of each iteration, so every sub-object is
            // committed with only its own changes.
            ObjectMgr.SetObject(subDeviceModified, modifiedSubDevice);
          }
        }


        // The NX5000 device itself is committed once, after all of its sub-objects, with the flag
        // gathered across every iteration.
        ObjectMgr.SetObject(devModified, modified);
        #endregion
      }
      else if (CoDeSysDeviceHelper.ListCPUAccept.Contains(deviceMaster.DeviceIdentification.Id)) {
        #region CPU
        // CPU branch: the master connector whose VisibleInterfaceName contains NameNet1 drives the
        // one containing NameNet2. A first pass reads the NameNet1 redundancy flag and, if there
        // is no collision, its IPv4 values. A second pass copies those values onto the NameNet2
        // connector.
        bool erros = false;
        bool haveCollision = false;
        // All of these start as null and are filled in by the first pass. The second pass reads
        // them without null checks, except for TTL, so it requires that the first pass found a
        // NameNet1 connector.
        IParameter ipv4TCPRedundancyParameter = null;
        IParameter ipv4CPUIP1Parameter = null, ipv4CPUIP2Parameter = null;
        IParameter ipv4SubNet1Parameter = null, ipv4SubNet2Parameter = null;
        IParameter ipv4TrafficUnitParameter = null;
        IParameter ipv4GatewayParameter = null;
        IParameter ipv4MulticastParameter = null;
        IParameter ipv4TTLParameter = null;

        foreach (Guid subDevice in deviceMaster.MetaObject.SubObjectGuids) {
          // The stub lets the object type be checked before the object is opened, so only explicit
          // connectors are opened for modification.
          IMetaObjectStub subDeviceStub = ObjectMgr.GetMetaObjectStub(deviceMaster.MetaObject.ProjectHandle, subDevice);
          if (typeof(IExplicitConnector).IsAssignableFrom(subDeviceStub.ObjectType)) {
            IMetaObject subDeviceModifiedStub = ObjectMgr.GetObjectToModify(deviceMaster.MetaObject.ProjectHandle, subDevice);
            IExplicitConnector connector = subDeviceModifiedStub.Object as IExplicitConnector;
            // 0x0000_EA60 equals 60000, the ModuleType tested in the NX5000 branch.
            if (connector.ModuleType == 0x0000_EA60 && connector.ConnectorRole == ConnectorRole.Master
              && connector.VisibleInterfaceName.Contains(ModbusHelper.NameNet1)) {
              ipv4TCPRedundancyParameter = ParameterHelper.GetConnectorParameter(0x0000_0006, connector);
              // With redundancy on, any NameNet2 master connector that already has sub-objects
              // counts as a collision. A collision blocks the copy and switches the NameNet1 flag
              // off below.
              if (bool.Parse(ipv4TCPRedundancyParameter.Value)) {
                foreach (IExplicitConnector connectorNet in ParameterHelper.GetExplicitConnectors(deviceMaster)) {
                  if (connectorNet.ModuleType == 0x0000_EA60 && connectorNet.ConnectorRole == ConnectorRole.Master
                    && connectorNet.VisibleInterfaceName.Contains(ModbusHelper.NameNet2) && connectorNet.MetaObject.SubObjectGuids.Length > 0) {
                    erros = true;
                    haveCollision = true;
                  }
                }
              }
              if (!haveCollision) {
                ipv4CPUIP1Parameter = ParameterHelper.GetConnectorParameter(0x0000_000E, connector);
                ipv4SubNet1Parameter = ParameterHelper.GetConnectorParameter(0x0000_0001, connector);
                ipv4CPUIP2Parameter = ParameterHelper.GetConnectorParameter(0x0000_000D, connector);
                ipv4SubNet2Parameter = ParameterHelper.GetConnectorParameter(0x0000_0002, connector);
                ipv4TrafficUnitParameter = ParameterHelper.GetConnectorParameter(0x0000_0003, connector);
                ipv4GatewayParameter = ParameterHelper.GetConnectorParameter(0x0000_0004, connector);
                ipv4MulticastParameter = ParameterHelper.GetConnectorParameter(0x0000_0005, connector);
                ipv4TTLParameter = ParameterHelper.GetConnectorParameter(0x0000_0011, connector);
              }
            }

            // haveCollision is only set inside the NameNet1 block, so on a collision the connector
            // committed here is that NameNet1 connector, whose flag was just switched off. The
            // loop then stops. Without a collision, each connector is committed with erros as its
            // changed flag.
            if (haveCollision) {
              ipv4TCPRedundancyParameter.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);
              VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.ProfibusRedundancy_Right_Side));
              ObjectMgr.SetObject(subDeviceModifiedStub, erros);
              break;

            }
            else
              ObjectMgr.SetObject(subDeviceModifiedStub, erros);
          }
        }

        // The second pass runs only when there was no collision and the NameNet1 redundancy flag
        // is on.
        if (!haveCollision && bool.Parse(ipv4TCPRedundancyParameter.Value)) {
          foreach (Guid subDevice in deviceMaster.MetaObject.SubObjectGuids) {
            IMetaObjectStub subDeviceStub = ObjectMgr.GetMetaObjectStub(deviceMaster.MetaObject.ProjectHandle, subDevice);
            if (typeof(IExplicitConnector).IsAssignableFrom(subDeviceStub.ObjectType)) {
              IMetaObject subDeviceModifiedStub = ObjectMgr.GetObjectToModify(deviceMaster.MetaObject.ProjectHandle, subDevice);
              // erros is reused as the changed flag for each connector and is reset for every one.
              erros = false;
              IExplicitConnector connector = subDeviceModifiedStub.Object as IExplicitConnector;
              if (connector.ModuleType == 0x0000_EA60 && connector.ConnectorRole == ConnectorRole.Master
                && connector.VisibleInterfaceName.Contains(ModbusHelper.NameNet2)) {

                IParameter ipv4CPUIP1ParameterSubModule = ParameterHelper.GetConnectorParameter(0x0000_000E, connector);
                IParameter ipv4SubNet1ParameterSubModule = ParameterHelper.GetConnectorParameter(0x0000_0001, connector);
                IParameter ipv4CPUIP2ParameterSubModule = ParameterHelper.GetConnectorParameter(0x0000_000D, connector);
                IParameter ipv4SubNet2ParameterSubModule = ParameterHelper.GetConnectorParameter(0x0000_0002, connector);
                IParameter ipv4TrafficUnitParameterSubModule = ParameterHelper.GetConnectorParameter(0x0000_0003, connector);
                IParameter ipv4GatewayParameterSubModule = ParameterHelper.GetConnectorParameter(0x0000_0004, connector);
                IParameter ipv4MulticastParameterSubModule = ParameterHelper.GetConnectorParameter(0x0000_0005, connector);
                IParameter ipv4TTLParameterSubModule = ParameterHelper.GetConnectorParameter(0x0000_0011, connector);

                // Values are compared as strings and copied one at a time. Only TTL allows a
                // missing parameter on either side.
                if (ipv4CPUIP1ParameterSubModule.Value != ipv4CPUIP1Parameter.Value) {
                  erros = true;
                  ipv4CPUIP1ParameterSubModule.Value = ipv4CPUIP1Parameter.Value;
                }
                if (ipv4SubNet1ParameterSubModule.Value != ipv4SubNet1Parameter.Value) {
                  erros = true;
                  ipv4SubNet1ParameterSubModule.Value = ipv4SubNet1Parameter.Value;
                }

                if (ipv4CPUIP2ParameterSubModule.Value != ipv4CPUIP2Parameter.Value) {
                  erros = true;
                  ipv4CPUIP2ParameterSubModule.Value = ipv4CPUIP2Parameter.Value;
                }
                if (ipv4SubNet2ParameterSubModule.Value != ipv4SubNet2Parameter.Value) {
                  erros = true;
                  ipv4SubNet2ParameterSubModule.Value = ipv4SubNet2Parameter.Value;
                }

                if (ipv4TrafficUnitParameterSubModule.Value != ipv4TrafficUnitParameter.Value) {
                  erros = true;
                  ipv4TrafficUnitParameterSubModule.Value = ipv4TrafficUnitParameter.Value;
                }
                if (ipv4GatewayParameterSubModule.Value != ipv4GatewayParameter.Value) {
                  erros = true;
                  ipv4GatewayParameterSubModule.Value = ipv4GatewayParameter.Value;
                }
                if (ipv4MulticastParameterSubModule.Value != ipv4MulticastParameter.Value) {
                  erros = true;
                  ipv4MulticastParameterSubModule.Value = ipv4MulticastParameter.Value;
                }
                if (ipv4TTLParameterSubModule != null && ipv4TTLParameter != null && ipv4TTLParameterSubModule.Value != ipv4TTLParameter.Value) {
                  erros = true;
                  ipv4TTLParameterSubModule.Value = ipv4TTLParameter.Value;
                }
              }

              // Every explicit connector is committed, but only a NameNet2 connector whose values
              // differed is marked as changed.
              ObjectMgr.SetObject(subDeviceModifiedStub, erros);
            }
          }
        }
        #endregion
      }
    }

    /// <summary>
    /// Set offset values in diagnostics variables
    /// </summary>
    /// <param name="devModified"></param>
    public static void SetEthernetOffset(IMetaObject devModified, out bool modified) {
      // Copies the numeric Address of two I/O-mapped parameters' IEC addresses into two plain
      // parameters on the first connector, first for input and then for output. modified reports
      // whether either value was rewritten. The caller must pass an object opened for modification
      // and commit it afterwards.
      modified = false;

      // Set Fast Diag variables `I`
      IecVariable ioMapInput;
      IParameter fastDiagInputParameter = ParameterHelper.GetConnectorParameter(0x0100_0002, (devModified.Object as IDeviceObject).Connectors[0]);
      IParameter fastDiagInputAddressParameter = ParameterHelper.GetConnectorParameter(0x8000_0008, (devModified.Object as IDeviceObject).Connectors[0]);

      // Skipped without any message when either parameter is missing or the mapped IEC address
      // does not parse.
      if (fastDiagInputParameter != null
        && IecVariable.TryParse(fastDiagInputParameter.IoMapping.IecAddress.ToString(CultureInfo.InvariantCulture), out ioMapInput)
        && fastDiagInputAddressParameter != null) {
        // Only the Address part is stored, as invariant-culture text. For example, a parsed
        // Address of 40 writes "40", and nothing is written if the value already reads "40".
        if (fastDiagInputAddressParameter.Value != ioMapInput.Address.ToString(CultureInfo.InvariantCulture)) {
          modified = true;
          fastDiagInputAddressParameter.Value = ioMapInput.Address.ToString(CultureInfo.InvariantCulture);
        }
      }

      // Set Fast Diag variables `Q`
      IecVariable ioMapOutput;
      // This is the same step for the output mapping, using its own pair of parameter ids.
      IParameter fastDiagOutputParameter = ParameterHelper.GetConnectorParameter(0x0200_0002, (devModified.Object as IDeviceObject).Connectors[0]);
      IParameter fastDiagOutputAddressParameter = ParameterHelper.GetConnectorParameter(0x8000_000B, (devModified.Object as IDeviceObject).Connectors[0]);

      if (fastDiagOutputParameter != null
        && IecVariable.TryParse(fastDiagOutputParameter.IoMapping.IecAddress.ToString(CultureInfo.InvariantCulture), out ioMapOutput)
        && fastDiagOutputAddressParameter != null) {
        if (fastDiagOutputAddressParameter.Value != ioMapOutput.Address.ToString(CultureInfo.InvariantCulture)) {
          modified = true;
          fastDiagOutputAddressParameter.Value = ioMapOutput.Address.ToString(CultureInfo.InvariantCulture);
        }
      }
    }

    /// <summary>
    /// Startup to set the redundancy in the Ethernet devices
    /// </summary>
    /// <param name="master">Id of the device to be verified</param>
    /// <param name="masterProjectHandle">It reports the correct CoDeSys project</param>
    public void OnObjectModified(Guid master, int masterProjectHandle) {
      // The guard is set before any edit and cleared at the end. It is cleared only when the body
      // finishes or a CancelledByUserException is caught, so any other exception leaves it set.
      this._inEthernetRedundancy = true;
      try {
        // If this throws CancelledByUserException, the rest of the body is skipped and the catch
        // shows the compare-view error.
        CompareDiffHelper.LookingForCompareDiffView();
        bool modified = false;
        // A guid that no longer resolves to a device ends the call with nothing done.
        IDeviceObject masterDevice = CoDeSysDeviceHelper.GetDevice(masterProjectHandle, master);

        if (masterDevice != null) {
        #region This device is NX5000

          // NX5000 branch: syncs the diagnostic addresses, matches the 0x8000_0006 value to each
          // master connector's redundancy flag according to OperationMode and the CPU, and
          // commits. It then reapplies SetRedundancy across all redundant NX5000s and clears
          // position-1 modules that have no partner.
          if (CoDeSysDeviceHelper.HasNX5000(masterDevice)) {
            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(masterProjectHandle);
            // Any OperationMode other than Professional or Advanced ends, through the support
            // check below, with redundancy forced off whenever ipv4TCPVirtual1 is not "0".
            string operationMode = SoftwareInformation.Instance.License.ProductCode.OperationMode;

            IMetaObject devModified = ObjectMgr.GetObjectToModify(masterDevice.MetaObject);

            // modified starts from the result of the offset sync, so a changed diagnostic address
            // alone is enough to commit the device.
            SetEthernetOffset(devModified, out modified);

            IParameter ipv4TCPVirtual1 = ParameterHelper.GetConnectorParameter(0x8000_0006, (devModified.Object as IDeviceObject).Connectors[0]);

            foreach (Guid subDevice in devModified.SubObjectGuids) {
              IMetaObject subDeviceModified = ObjectMgr.GetObjectToModify(devModified.ProjectHandle, subDevice);
              if (typeof(IExplicitConnector).IsAssignableFrom(subDeviceModified.Object.GetType())) {
                IExplicitConnector connector = subDeviceModified.Object as IExplicitConnector;
                if (connector.ModuleType.Equals(60000) && connector.ConnectorRole.Equals(ConnectorRole.Master)) {
                  IParameter ipv4TCPRedundancy = ParameterHelper.GetConnectorParameter(0x0000_0006, connector);

                  #region Lite

                  // Example: flag "TRUE", ipv4TCPVirtual1 "0", mode Professional and a CPU in
                  // ListCPUAccept set the value to "1". The next check is the reverse and turns
                  // "1" back into "0" when the flag is off.
                  if (ipv4TCPRedundancy != null && bool.Parse(ipv4TCPRedundancy.Value)
                    && ipv4TCPVirtual1.Value == "0" && !operationMode.Equals("Lite")
                    && CoDeSysDeviceHelper.ListCPUAccept.Contains(cpu.DeviceIdentification.Id)) {
                    modified = true;
                    ipv4TCPVirtual1.Value = "1";
                  }
                  
                  if (ipv4TCPRedundancy != null && !bool.Parse(ipv4TCPRedundancy.Value)
                    && ipv4TCPVirtual1.Value == "1" && !operationMode.Equals("Lite")
                    && CoDeSysDeviceHelper.ListCPUAccept.Contains(cpu.DeviceIdentification.Id)) {
                    modified = true;
                    ipv4TCPVirtual1.Value = "0";
                  }

                  // This runs after the mirroring above. In Lite mode, in an unlisted mode, or
                  // with a CPU outside ListCPUAccept, a non-"0" value is undone: the flag goes
                  // off, the value returns to its default, and the unsupported error is shown.
                  if (ipv4TCPRedundancy != null && (!operationMode.Equals("Professional") && !operationMode.Equals("Advanced")
                    || !CoDeSysDeviceHelper.ListCPUAccept.Contains(cpu.DeviceIdentification.Id))) {
                    if (ipv4TCPVirtual1 != null && ipv4TCPVirtual1.Value != "0") {
                      modified = true;
                      ipv4TCPRedundancy.Value = false.ToString().ToUpper(CultureInfo.InvariantCulture);
                      ipv4TCPVirtual1.Value = ipv4TCPVirtual1.DefaultValue;
                      VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.GlobalDiagnosticsVariables_Not_Support));
                    }
                  }
                  #endregion
                }
              }

              // All sub-objects share one modified flag, so once any step sets it, every later
              // sub-object is also committed as changed.
              ObjectMgr.SetObject(subDeviceModified, modified);
            }
            ObjectMgr.SetObject(devModified, modified);

            // The project-wide pass needs a licence mode other than Lite and a CPU in
            // ListCPUAccept.
            if (!operationMode.Equals("Lite") && CoDeSysDeviceHelper.ListCPUAccept.Contains(CoDeSysDeviceHelper.GetCpuDevice(masterProjectHandle).DeviceIdentification.Id)) {
              bool hasNetworkRedundancy = false;
              List<IDeviceObject> listNetworkRedundancy = new List<IDeviceObject>();
              List<IDeviceObject> listNetworkRedundancyPosition1 = new List<IDeviceObject>();

              // Collects the NX5000 devices, matched by exact identification id, whose master
              // redundancy flag is on, and separately those whose rackPosition is "1". A device
              // can appear in both lists.
              foreach (IDeviceObject device in ObjectMgrHelper.FindAllObjects<IDeviceObject>(masterProjectHandle)) {
                if (device.DeviceIdentification.Id == NX5000.DeviceIdentificationId) {
                  IParameter tcpRedundancy = null;
                  foreach (IExplicitConnector connectorDevice in ParameterHelper.GetExplicitConnectors(device)) {
                    if (connectorDevice.ModuleType == 0x0000_EA60 && connectorDevice.ConnectorRole == ConnectorRole.Master) {
                      tcpRedundancy = ParameterHelper.GetConnectorParameter(0x0000_0006, connectorDevice);
                    }
                  }
                  IParameter rackPosition = ParameterHelper.GetConnectorParameter(0x8000_000A, device.Connectors[0]);

                  if (tcpRedundancy != null && bool.Parse(tcpRedundancy.Value)) {
                    hasNetworkRedundancy = true;
                    listNetworkRedundancy.Add(device);
                  }
                  if (rackPosition != null && rackPosition.Value == "1") {
                    listNetworkRedundancyPosition1.Add(device);
                  }
                }
              }

              // SetRedundancy is reapplied to every redundant NX5000, not only the modified one,
              // which copies each one's settings to its partner again.
              if (hasNetworkRedundancy) {
                foreach (IDeviceObject device in listNetworkRedundancy) {
                  SetRedundancy(device);
                }
              }

              // A position-1 module keeps its state only if some redundant module sits exactly one
              // NX5000 slot count before it. Example: with Slots 2, a module at 12 is kept if a
              // redundant module is at 10; otherwise RemoveRedundancy resets it.
              if (listNetworkRedundancyPosition1.Count > 0) {
                foreach (IDeviceObject module in listNetworkRedundancyPosition1) {
                  bool itIsTrue = false;
                  IParameter rackCurrentAddressUnitModule = ParameterHelper.GetConnectorParameter(0x4011_0000, module.Connectors[0]);
                  foreach (IDeviceObject moduleAdd in listNetworkRedundancy) {
                    IParameter rackCurrentAddressUnitModuleAdd = ParameterHelper.GetConnectorParameter(0x4011_0000, moduleAdd.Connectors[0]);
                    if (int.Parse(rackCurrentAddressUnitModule.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - (int)new NX5000().Slots == int.Parse(rackCurrentAddressUnitModuleAdd.Value, NumberStyles.Integer, CultureInfo.InvariantCulture)) {
                      itIsTrue = true;
                    }
                  }
                  if (!itIsTrue)
                    RemoveRedundancy(module);
                }
              }
            }
          }
        #endregion
          else if (CoDeSysDeviceHelper.ListCPUAccept.Contains(masterDevice.DeviceIdentification.Id)) {
            // CPU branch: SetRedundancy runs on the whole CPU for each master connector accepted
            // by EthernetHelper.IsRedundancyConnector whose flag is true. It can therefore run
            // once for each such connector.
            foreach (IExplicitConnector connector in ParameterHelper.GetExplicitConnectors(masterDevice)) {
              if (connector.ModuleType.Equals(60000) && connector.ConnectorRole.Equals(ConnectorRole.Master) && EthernetHelper.IsRedundancyConnector(connector.VisibleInterfaceName)) {
                IParameter ipv4TCPRedundancy = ParameterHelper.GetConnectorParameter(0x0000_0006, connector);
                IParameter ipv4TCPRedundancyOriginal = ParameterHelper.GetConnectorParameter(0x0000_000F, connector);
                bool corvarage = false;
                // The 0x0000_000F value is only consulted when the redundancy flag is missing or
                // false.
                corvarage = (ipv4TCPRedundancy != null && bool.Parse(ipv4TCPRedundancy.Value));
                if (!corvarage)
                  corvarage = (ipv4TCPRedundancyOriginal != null && bool.Parse(ipv4TCPRedundancyOriginal.Value));
                if (corvarage) {
                  SetRedundancy(masterDevice);
                }
              }
            }
          }
        }
      }
      catch (CancelledByUserException cancel) {
        // After the error box, execution continues past the catch and clears
        // _inEthernetRedundancy.
        if (cancel != null)
          VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
      }
      this._inEthernetRedundancy = false;
    }

    #region METHODS

    /// <summary>
    /// Method that removes redundancy from the old module.
    /// </summary>
    /// <param name="devRedundancy"></param>
    private static void RemoveRedundancy(IDeviceObject devRedundancy) {
      // Resets one module to non-redundant. The device-level pair is reset to defaults only when
      // the 0x8000_0006 value is "0" and differs from its default. The device is committed before
      // its sub-objects, and every master connector's redundancy flag returns to its default.
      bool modified = false;
      IMetaObject devModifiedRedundancy = ObjectMgr.GetObjectToModify(devRedundancy.MetaObject);
      IParameter networkRedundancyParameterCollision = ParameterHelper.GetConnectorParameter(0x8000_0006, (devModifiedRedundancy.Object as IDeviceObject).Connectors[0]);
      IParameter rackPositionParameterCollision = ParameterHelper.GetConnectorParameter(0x8000_000A, (devModifiedRedundancy.Object as IDeviceObject).Connectors[0]);

      if (networkRedundancyParameterCollision != null && networkRedundancyParameterCollision.Value == "0") {
        if (networkRedundancyParameterCollision.Value != networkRedundancyParameterCollision.DefaultValue) {
          modified = true;
          networkRedundancyParameterCollision.Value = networkRedundancyParameterCollision.DefaultValue;
        }
        if (rackPositionParameterCollision != null && rackPositionParameterCollision.Value != rackPositionParameterCollision.DefaultValue) {
          modified = true;
          rackPositionParameterCollision.Value = rackPositionParameterCollision.DefaultValue;
        }
      }
      ObjectMgr.SetObject(devModifiedRedundancy, modified);

      // Every sub-object is committed as modified, including objects that are not connectors and
      // flags that already equalled their default.
      foreach (Guid subDeviceId in devModifiedRedundancy.SubObjectGuids) {
        IMetaObject subDeviceModifiedMaster = ObjectMgr.GetObjectToModify(devModifiedRedundancy.ProjectHandle, subDeviceId);
        if (typeof(IExplicitConnector).IsAssignableFrom(subDeviceModifiedMaster.Object.GetType())) {
          IExplicitConnector connectorMaster = subDeviceModifiedMaster.Object as IExplicitConnector;
          IParameter ipv4TCPRedundancy = null;
          if (connectorMaster.ModuleType == 0x0000_EA60 && connectorMaster.ConnectorRole == ConnectorRole.Master) {
            ipv4TCPRedundancy = ParameterHelper.GetConnectorParameter(0x0000_0006, connectorMaster);
            if (ipv4TCPRedundancy != null) {
              ipv4TCPRedundancy.Value = ipv4TCPRedundancy.DefaultValue;
            }
          }
        }
        ObjectMgr.SetObject(subDeviceModifiedMaster, true);
      }
    }
    #endregion

    #region HANDLERS
    /// <summary>
    /// Keeps the IEC address of the 0x0200_0002 mapping even: an odd address moves up by one (7
    /// becomes 8) with location and size kept. An error is shown unless channel allocation is
    /// running or there is no UI. The address is written directly to the event's device, not
    /// through GetObjectToModify.
    /// </summary>
    private void OnModifiedFastDiag(object sender, ObjectModifiedEventArgs e) {
      // No checks are made while ProjectUpdate.IsUpdating is set. The removing and queueing
      // handlers use the same guard, but ObjectMgr_ObjectRemoved does not.
      if (ProjectUpdate.IsUpdating) {
        return;
      }

      var metaObjectStub = ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
      if (metaObjectStub != null && typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType)) {
        var device = Configuration.FindDevice(metaObjectStub.ObjectGuid, metaObjectStub.ProjectHandle);
        if (device != null && CoDeSysDeviceHelper.HasNX5000(device.DeviceObject)) {
          IParameter inputParameter = ParameterHelper.GetConnectorParameter(0x0200_0002, (device.DeviceObject as IDeviceObject).Connectors[0]);
          if (inputParameter != null) {
            IecVariable ioMap = new IecVariable(inputParameter.IoMapping.IecAddress);
            if (ioMap.Address % 2 != 0) {
              ioMap = new IecVariable(ioMap.Location, ioMap.Size, ioMap.Address + 1);

              if (!AllocationChannel.InAllocation && !CoDeSysDeviceHelper.IsNoUI)
                VeltebexMessageBox.ShowError(Strings.EthernetRedundancy_FastDiagnosticsOdd);

              // Writes back the address in the text form produced by IecVariable.ToString.
              inputParameter.IoMapping.IecAddress = ioMap.ToString();
            }
          }
        }
      }
    }

    /// <summary>
    /// Registers the modified Ethernet devices to be verified when the application is idle
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ObjectMgr_ObjectModified(object sender, ObjectModifiedEventArgs e) {
      if (ProjectUpdate.IsUpdating) {
        return;
      }
      // Only records work: the guid goes into guidMasterEthernet under lock(this) without
      // duplicates, and _modifiedEthernet is raised so that OnApplicationIdle picks it up.
      var metaObjectStub = ObjectMgr.GetMetaObjectStub(e.ProjectHandle, e.ObjectGuid);
      if (typeof(IDeviceObject).IsAssignableFrom(metaObjectStub.ObjectType)) {
        var device = Configuration.FindDevice(metaObjectStub.ObjectGuid, metaObjectStub.ProjectHandle);
        // Skipped while OnObjectModified runs, so its own edits to NX5000 devices do not queue
        // those devices again.
        if (device != null && CoDeSysDeviceHelper.HasNX5000(device.DeviceObject) && !this._inEthernetRedundancy) {
          lock (this) {
            if (!this.guidMasterEthernet.Contains(device.MetaObject.ObjectGuid)) {
              this.guidMasterEthernet.Add(device.MetaObject.ObjectGuid);
            }
            _modifiedEthernet = true;
          }
        }
      }

      // An object whose name is one of ModbusHelper.Connectors queues its parent device. This path
      // does not check _inEthernetRedundancy, and both branches queue the parent in the same way.
      if (ModbusHelper.Connectors.Contains(metaObjectStub.Name)) {
        var parentDevice = Configuration.FindDevice(metaObjectStub.ParentObjectGuid, metaObjectStub.ProjectHandle);

        if (parentDevice != null) {
          if (CoDeSysDeviceHelper.HasNX5000(parentDevice.DeviceObject)) {
            lock (this) {
              if (!this.guidMasterEthernet.Contains(parentDevice.MetaObject.ObjectGuid)) {
                this.guidMasterEthernet.Add(parentDevice.MetaObject.ObjectGuid);
              }
              _modifiedEthernet = true;
            }
          }
          else {
            lock (this) {
              if (!this.guidMasterEthernet.Contains(parentDevice.MetaObject.ObjectGuid)) {
                this.guidMasterEthernet.Add(parentDevice.MetaObject.ObjectGuid);
              }
              _modifiedEthernet = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Startup devices are removed from the tree
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ObjectMgr_ObjectRemoving(object sender, ObjectCancelEventArgs e) {
      // Before an NX5000 device is removed, its partners are unlinked. If its 0x8000_0006 value is
      // "1", every position-1 module one slot count after it is warned about and reset. If its
      // rackPosition is "1", every redundant module one slot count before it is reset. The removal
      // itself is not cancelled here.
      if (ProjectUpdate.IsUpdating) {
        return;
      }

      IDeviceObject device = CoDeSysDeviceHelper.GetDevice(e.ProjectHandle, e.ObjectGuid);
      if (device != null && CoDeSysDeviceHelper.HasNX5000(device)) {
        IParameter networkRedundancyParameter = ParameterHelper.GetConnectorParameter(0x8000_0006, device.Connectors[0]);
        IParameter rackPositionParameter = ParameterHelper.GetConnectorParameter(0x8000_000A, device.Connectors[0]);

        if (networkRedundancyParameter.Value == "1" || rackPositionParameter.Value == "1") {
          List<IDeviceObject> listNetworkRedundancy = new List<IDeviceObject>();
          List<IDeviceObject> listNetworkRedundancyPosition1 = new List<IDeviceObject>();

          // listNetworkRedundancy holds only the device being removed, so position-1 modules are
          // matched against that one address.
          if (networkRedundancyParameter.Value == "1") {
            listNetworkRedundancy.Add(device);
            foreach (IDeviceObject device2 in ObjectMgrHelper.FindAllObjects<IDeviceObject>(e.ProjectHandle)) {
              if (device2.DeviceIdentification.Id == NX5000.DeviceIdentificationId && device2.MetaObject.ObjectGuid != device.MetaObject.ObjectGuid &&
                  ParameterHelper.GetConnectorParameter(0x8000_000A, device2.Connectors[0]).Value == "1") {
                listNetworkRedundancyPosition1.Add(device2);
              }
            }

            if (listNetworkRedundancyPosition1.Count > 0) {
              foreach (IDeviceObject module in listNetworkRedundancyPosition1) {
                bool itIsTrue = false;
                IParameter rackCurrentAddressUnitModule = ParameterHelper.GetConnectorParameter(0x4011_0000, module.Connectors[0]);

                foreach (IDeviceObject moduleAdd in listNetworkRedundancy) {
                  IParameter rackCurrentAddressUnitModuleAdd = ParameterHelper.GetConnectorParameter(0x4011_0000, moduleAdd.Connectors[0]);
                  // Example: with Slots 2 and the removed device at address 10, a position-1
                  // module at 12 matches, because 12 minus 2 is 10.
                  if (int.Parse(rackCurrentAddressUnitModule.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - (int)new NX5000().Slots == int.Parse(rackCurrentAddressUnitModuleAdd.Value, NumberStyles.Integer, CultureInfo.InvariantCulture)) {
                    itIsTrue = true;
                  }
                }
                if (itIsTrue) {
                  VeltebexMessageBox.ShowWarning(Strings.ProfibusRedundancy_NetworkRedundancyDisabled);
                  // RemoveRedundancy resets the device-level pair only when that module's
                  // 0x8000_0006 value is "0". Its master flags are reset in every case.
                  RemoveRedundancy(module);
                }
              }
            }
          }

          // When both values are "1", both lists carry over from the block above, so this matching
          // also sees the entries added there.
          if (rackPositionParameter.Value == "1") {
            listNetworkRedundancyPosition1.Add(device);
            foreach (IDeviceObject device2 in ObjectMgrHelper.FindAllObjects<IDeviceObject>(e.ProjectHandle)) {
              if (device2.DeviceIdentification.Id == NX5000.DeviceIdentificationId && device2.MetaObject.ObjectGuid != device.MetaObject.ObjectGuid &&
                  ParameterHelper.GetConnectorParameter(0x8000_0006, device2.Connectors[0]).Value == "1") {
                listNetworkRedundancy.Add(device2);
              }
            }

            foreach (IDeviceObject moduleDisabled in listNetworkRedundancyPosition1) {
              IParameter rackCurrentAddressUnitModule = ParameterHelper.GetConnectorParameter(0x4011_0000, moduleDisabled.Connectors[0]);
              foreach (IDeviceObject moduleRemove in listNetworkRedundancy) {
                IParameter rackCurrentAddressUnitModuleAdd = ParameterHelper.GetConnectorParameter(0x4011_0000, moduleRemove.Connectors[0]);
                if (int.Parse(rackCurrentAddressUnitModule.Value, NumberStyles.Integer, CultureInfo.InvariantCulture) - (int)new NX5000().Slots == int.Parse(rackCurrentAddressUnitModuleAdd.Value, NumberStyles.Integer, CultureInfo.InvariantCulture)) {
                  bool modified = false;
                  IMetaObject devDisabled = ObjectMgr.GetObjectToModify(moduleRemove.MetaObject);
                  IParameter networkRedundancyParameterDisabled = ParameterHelper.GetConnectorParameter(0x8000_0006, (devDisabled.Object as IDeviceObject).Connectors[0]);
                  // The warning and reset happen only when the value is "1" and differs from its
                  // default. The master flags are reset and every sub-object is committed
                  // regardless.
                  if (networkRedundancyParameterDisabled.Value == "1" && networkRedundancyParameterDisabled.Value != networkRedundancyParameterDisabled.DefaultValue) {
                    VeltebexMessageBox.ShowWarning(Strings.ProfibusRedundancy_NetworkRedundancyDisabled);
                    modified = true;
                    networkRedundancyParameterDisabled.Value = networkRedundancyParameterDisabled.DefaultValue;
                  }
                  ObjectMgr.SetObject(devDisabled, modified);

                  foreach (Guid subDeviceId in devDisabled.SubObjectGuids) {
                    IMetaObject subDeviceModifiedMaster = ObjectMgr.GetObjectToModify(devDisabled.ProjectHandle, subDeviceId);
                    if (typeof(IExplicitConnector).IsAssignableFrom(subDeviceModifiedMaster.Object.GetType())) {
                      IExplicitConnector connectorMaster = subDeviceModifiedMaster.Object as IExplicitConnector;
                      IParameter ipv4TCPRedundancy = null;
                      if (connectorMaster.ModuleType == 0x0000_EA60 && connectorMaster.ConnectorRole == ConnectorRole.Master) {
                        ipv4TCPRedundancy = ParameterHelper.GetConnectorParameter(0x0000_0006, connectorMaster);
                        if (ipv4TCPRedundancy != null) {
                          ipv4TCPRedundancy.Value = ipv4TCPRedundancy.DefaultValue;
                        }
                      }
                    }
                    ObjectMgr.SetObject(subDeviceModifiedMaster, true);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Startup devices are removed from the tree
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ObjectMgr_ObjectRemoved(object sender, ObjectRemovedEventArgs e) {
      // After any removal, the diagnostic address parameters of every NX5000 in the removed
      // object's project are recomputed. Each device is committed with the flag from
      // SetEthernetOffset, even during ProjectUpdate.
      foreach (IDeviceObject device in ObjectMgrHelper.FindAllObjects<IDeviceObject>(e.MetaObject.ProjectHandle)) {
        if (device.DeviceIdentification.Id.Equals(NX5000.DeviceIdentificationId)) {
          bool modified = false;
          IMetaObject devModified = ObjectMgr.GetObjectToModify(device.MetaObject);
          SetEthernetOffset(devModified, out modified);
          ObjectMgr.SetObject(devModified, modified);
        }
      }
    }

    /// <summary>
    /// Verifies the modified Ethernet devices when the application is idle
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnApplicationIdle(object sender, EventArgs e) {
      // Empties the queue filled by ObjectMgr_ObjectModified. The flag is tested before taking
      // lock(this), which is the same lock the queueing path takes.
      if (_modifiedEthernet) {
        lock (this) {
          try {
            // If the compare-view check is cancelled, the error is shown and the whole queue is
            // discarded rather than kept for the next idle event.
            CompareDiffHelper.LookingForCompareDiffView();
          }
          catch (CancelledByUserException) {
            VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
            _modifiedEthernet = false;
            guidMasterEthernet.Clear();
            return;
          }
          // Iterates over a copy, so a guid added to the list while OnObjectModified runs cannot
          // disturb the enumeration. Such guids are cleared with the rest afterwards.
          foreach (var id in new List<Guid>(guidMasterEthernet)) {
            // Guids are looked up only in the primary project, whichever project they were queued
            // from, and guids no longer present there are skipped.
            if (Engine.Projects.PrimaryProject != null && ObjectMgr.ExistsObject(Engine.Projects.PrimaryProject.Handle, id)) {
              OnObjectModified(id, Engine.Projects.PrimaryProject.Handle);
            }
          }
          _modifiedEthernet = false;
          guidMasterEthernet.Clear();
        }
      }
    }
    #endregion

  }
}
