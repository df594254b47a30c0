/*
 * Binds a device's TCP port and no-bind-to-net parameters to properties through attributes, and
 * reports the port it listens on for verification.
 */
#region namespaces

using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Protocols.Verifiers;

#endregion

namespace Evsatro.DiagramEditor.Bindings
{
    [TypeGuid("{9C915DCC-969A-435F-9B86-BD7F3555CC01}")]
    [DeviceBindAttribute("1026 F001" /*ConnectorId*/, "" /*LogicalBusKey*/)]
    [ConnectorBind("Nexto.MB_SERVER")]
    public sealed class ModbusServerBinding : IDeviceBinding, IListenVerifier
    {
        /// <summary>
        /// Has the same value as the parameter id bound to NoBindToNet.
        /// </summary>
        private const long ParameterNoBindToNet = 7;

        public IMetaObject MetaObject { get; private set; }

        [ParameterBindAttribute(5 /*ParameterId*/)]
        [PositionIdAttribute(5 /*PositionId*/)]
        public int    TcpPort     { get; set; }

        [ParameterBindAttribute(7 /*ParameterId*/)]
        [PositionIdAttribute(7 /*PositionId*/)]
        public bool   NoBindToNet { get; set; }

        /// <summary>
        /// The iterator runs lazily, so its single TCP entry takes TcpPort and NoBindToNet as they
        /// are at enumeration time. Its PositionId 5 matches TcpPort's position attribute.
        /// </summary>
        public IEnumerable<ListenDescription> GetListenPorts()
        {
            yield return new ListenDescription { Protocol = "TCP", Port = TcpPort, PositionId = 5, NoBindToNet = NoBindToNet };
        }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
