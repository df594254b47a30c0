/*
 * Gathers the queries made on Ethernet connectors: loading their bindings, deriving the
 * connector's mode from its flags, naming and numbering it, and finding connector stubs under a
 * CPU or NX5000 module. The mode checks build on one another, with IsEnabled feeding IsDhcp,
 * HasIpAddressEditable and the mode tests, and all of these treat a null binding as disabled.
 * Numbering and naming reach the connector through the binding's MetaObject, so the binding must
 * have had SetDeviceBinding called.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Extensions;
using CodeObject;
using DeviceBinding;
using NetExtensions;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers;
namespace Evsatro.DiagramEditor.Components.Ethernet.Bindings
{
    public static partial class EthConnectorHelper
    {
        public static IDeviceAdapter CreateDeviceAdapter()
        {
            // The adapter is created with EthConnectorBinding as its only binding type.
            return AP.Deps.DeviceAdapterFactory.Create(new[] { typeof(EthConnectorBinding) });
        }

        public static EthConnectorBinding LoadBinding(IMetaObjectStub stub)
        {
            return AP.Deps.DeviceAdapterFactory.LoadFirstBinding<EthConnectorBinding>(stub);
        }

        public static IEnumerable<EthConnectorBinding> LoadBindingsFrom(IMetaObjectStub stub)
        {
            return AP.Deps.DeviceAdapterFactory.LoadBindings<EthConnectorBinding>(stub);
        }

        public static bool IsEnabled(EthConnectorBinding ethConnectorBind)
        {
            // A null binding counts as disabled.
            return ethConnectorBind?.IsEnabled ?? false;
        }

        public static bool IsDhcp(EthConnectorBinding ethConnectorBind)
        {
            // Short-circuits on a null binding before IsDhcp is read.
            return IsEnabled(ethConnectorBind) && ethConnectorBind.IsDhcp;
        }

        public static bool HasIpAddressEditable(EthConnectorBinding ethConnectorBind)
        {
            return IsEnabled(ethConnectorBind) && !IsDhcp(ethConnectorBind);
        }

        /// <summary>
        /// Single mode covers an enabled connector on DHCP, whatever its redundant or switch flags
        /// are, or an enabled fixed-address one with neither flag set; for example, enabled, fixed
        /// and IsSwitch true gives false.
        /// </summary>
        public static bool IsSingleMode(EthConnectorBinding ethConnectorBind)
        {
            if (!IsEnabled(ethConnectorBind))
            {
                return false;
            }

            if (ethConnectorBind.IsDhcp)
            {
                return true;
            }
            else
            {
                return !(ethConnectorBind.IsRedundant || ethConnectorBind.IsSwitch);
            }
        }

        /// <summary>
        /// True only for an enabled, non-DHCP connector with IsRedundant or IsSwitch set, so it is
        /// false for every connector that IsSingleMode reports true for.
        /// </summary>
        public static bool IsRedundantOrSwitchMode(this EthConnectorBinding ethConnectorBind)
        {
            if (!HasIpAddressEditable(ethConnectorBind)) { return false; }
            return ethConnectorBind.IsRedundant || ethConnectorBind.IsSwitch;
        }

        public static bool IsPrimaryEthConnector(EthConnectorBinding ethConnectorBind)
        {
            // Reads the Has flags, not IsRedundant or IsSwitch; a null binding throws here.
            return ethConnectorBind.HasRedundant || ethConnectorBind.HasSwitch;
        }

        public static bool IsSecondaryAndDisabled(EthConnectorBinding ethConnectorBind, EthConnectors ethConnectors)
        {
            // The result depends only on the previous connector in ethConnectors: true when that
            // one is in redundant or switch mode, and false when the previous binding is null.
            return IsRedundantOrSwitchMode(ethConnectors.GetPreviousEthConnectorBind(ethConnectorBind));
        }

        public static bool HasChildrenDevices(EthConnectorBinding ethConnectorBind)
        {
            if (ethConnectorBind == null)
            {
                return false;
            }
            else
            {
                // Counts the sub-objects of the connector's meta object, so a binding without
                // MetaObject set throws.
                return ethConnectorBind.MetaObject.SubObjectGuids.Length > 0;
            }
        }

        public static int GetEthConnectorId(this EthConnectorBinding ethConnectorBind)
        {
            NetExtensions.Contracts.RequireArgNotNull(ethConnectorBind, nameof(ethConnectorBind));
            IDeviceObject deviceObj = GetEthConnector(ethConnectorBind).GetDeviceObject();

            // For an NX5000 module the id is the slave address of the module's rack position
            // rather than InterfaceIndex; -9999 is returned when no rack position is found.
            if (NextoModule.NX5000.IsDevice(deviceObj))
            {
                ObjectRef pbcRef = ObjectRef.ToObjectRef(deviceObj.MetaObject);
                var rackPos = AP.Deps.NextoRacksInformation.GetRackPosition(pbcRef);
                if (rackPos == null)
                {
                    return -9999;
                }
                return rackPos.GetCytatroSlaveAddress();
            }

            return ethConnectorBind.InterfaceIndex;
        }

        /// <summary>
        /// Retorna o conector correspondente ao vinculo de entrda.
        /// </summary>
        public static IExplicitConnector GetEthConnector(this EthConnectorBinding ethConnectorBind)
        {
            if (ethConnectorBind == null)
            {
                return null;
            }
            // The cast requires the meta object's Object to be an IExplicitConnector.
            return (IExplicitConnector)ethConnectorBind.MetaObject.Object;
        }

        public static string GetEthConnectorName(this EthConnectorBinding ethConnectorBind)
        {
            NetExtensions.Contracts.RequireArgNotNull(ethConnectorBind, nameof(ethConnectorBind));
            IDeviceObject deviceObj = GetEthConnector(ethConnectorBind).GetDeviceObject();

            // NX5000 names append the module name, so Name "ETH1" on module "M1" gives "ETH1
            // (M1)".
            if (NextoModule.NX5000.IsDevice(deviceObj))
            {
                string moduleName = deviceObj.MetaObject.Name;
                return ethConnectorBind.Name + " (" + moduleName + ")";
            }

            return ethConnectorBind.Name;
        }

        public static string GetModeMessage(this EthConnectorBinding ethConnectorBind, string redundantMessage, string switchMessage)
        {
            if (!IsRedundantOrSwitchMode(ethConnectorBind)) return null;

            // When both flags are set, the redundant message wins.
            if (ethConnectorBind.IsRedundant)
            {
                return redundantMessage;
            }
            else if (ethConnectorBind.IsSwitch)
            {
                return switchMessage;
            }

            return null;
        }

        public static IEnumerable<ObjectRef> GetEthConnectorsRefs(ObjectRef parentRef)
        {
            // Resolves the reference to a stub from its project handle and object guid before its
            // children are filtered.
            return GetEthConnectorsRefs(Stubber.ToStub(parentRef.ProjectHandle, parentRef.ObjectGuid));
        }

        public static IEnumerable<ObjectRef> GetEthConnectorsRefs(IMetaObjectStub parentStub)
        {
            return GetEthConnectorsStubs(parentStub).Select(ObjectRef.ToObjectRef);
        }

        public static IEnumerable<IMetaObjectStub> GetEthConnectorsStubs(IMetaObjectStub parentStub)
        {
            // A null parent yields an empty sequence; only direct children that are Ethernet
            // connectors are kept.
            if (parentStub == null) { return Enumerable.Empty<IMetaObjectStub>(); }
            return parentStub.GetChildren().Where(Evsatro.Devices.Configurations.Helpers.EthernetHelper.IsEthernetConnector);
        }

        public static IEnumerable<ObjectRef> GetEthConnectorsRefsFromParent(ObjectRef parentRef)
        {
            return GetEthConnectorsStubsFromParent(Stubber.ToStub(parentRef)).Select(ObjectRef.ToObjectRef);
        }

        public static IEnumerable<IMetaObjectStub> GetEthConnectorsStubsFromParent(this IMetaObjectStub parentStub)
        {
            IDeviceIdentification parentDeviceId = Devicer.GetDeviceIdentification(parentStub);
            // A CPU module's connectors are its own children, while for an NX5000 the connectors
            // are gathered from every NX5000 found from that stub; any other device yields none.
            if (NextoDeviceHelper.IsNextoCpuModule(parentDeviceId))
            {
                return EthConnectorHelper.GetEthConnectorsStubs(parentStub);
            }
            else if (NextoModule.NX5000.IsDevice(parentDeviceId))
            {
                return GetEthConnectorsStubsToNX500From(parentStub);
            }
            return Enumerable.Empty<IMetaObjectStub>();
        }

        /// <summary>
        /// The Ethernet connectors of every NX5000 module found from the reference object (the
        /// modules of the CPU's bus); each module holds its connectors as children.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetEthConnectorsStubsToNX500From(IMetaObjectStub referenceStub)
        {
            return NextoModule.NX5000.GetDevicesFrom(referenceStub).SelectMany(GetEthConnectorsStubs);
        }
    }
}
