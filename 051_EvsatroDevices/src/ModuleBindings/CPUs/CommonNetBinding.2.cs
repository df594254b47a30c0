/*
 * Holds a device's IP address, subnet mask and gateway, each through two properties over one
 * shared backing field. The Bind property carries the parameter identifier and does the
 * conversion: its setter stores the value passed through ToIPAddress, and its getter returns the
 * trimmed field passed through FromIPAddress. The plain property carries the verifier and
 * Exportable and reads or writes the field unchanged, so export sees the form that ToIPAddress
 * produced.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Verifiers;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
    public class CommonNetBinding : IDeviceBinding
    {
            /// <summary>
            /// Each field is shared by a Bind/plain property pair, so a write through either one is
            /// seen by both.
            /// </summary>
            private string _ipAddressBind;
            private string _subnetMaskBind;
            private string _gatewayAddressBind;
            [ParameterBind(0x1)]
            public string IpAddressBind
            {
                // Trim runs on the field itself, so reading before any value has been stored
                // throws on the null field.
                get => _ipAddressBind.Trim().FromIPAddress();
                set => _ipAddressBind = value.ToIPAddress();
            }

            [Evsatro.Devices.ModuleBindings.Verifiers.IPAddressVerifier(nameof(IpAddress))]
            [Exportable]
            public string IpAddress
            {
                // A value set here skips ToIPAddress and reaches the parameter side only through
                // the Bind getter's FromIPAddress.
                get => _ipAddressBind;
                set => _ipAddressBind = value;
            }

            [ParameterBind(0x2)]
            public string SubnetMaskBind
            {
                get => _subnetMaskBind.Trim().FromIPAddress();
                set => _subnetMaskBind = value.ToIPAddress();
            }

            [Evsatro.Devices.ModuleBindings.Verifiers.IPAddressVerifier(nameof(SubnetMask))]
            [Exportable]
            public string SubnetMask
            {
                get => _subnetMaskBind;
                set => _subnetMaskBind = value;
            }

            [ParameterBind(0x3)]
            public string GatewayAddressBind
            {
                get => _gatewayAddressBind.Trim().FromIPAddress();
                set => _gatewayAddressBind = value.ToIPAddress();
            }

            [Evsatro.Devices.ModuleBindings.Verifiers.IPAddressVerifier(nameof(GatewayAddress))]
            [Exportable]
            public string GatewayAddress
            {
                get => _gatewayAddressBind;
                set => _gatewayAddressBind = value;
            }


        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
