/*
 * Exposes an IP address, a subnet mask and a gateway, each as a pair of properties over one
 * backing string. The *Bind members, tied to parameters 1, 2 and 3, convert through
 * ParameterHelper.ToIPAddress on write and ParameterHelper.FromIPAddress on read. The plain
 * members carry IPAddressVerifier and read or write the stored string directly. As a result, a
 * value written through either member of a pair is seen by the other.
 */
using System;
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Modbus;
using Evsatro.Devices.ModuleBindings.Verifiers;
using Evsatro.Devices.Properties;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    public class CommonNetBinding : IDeviceBinding
    {
        /// <summary>
        /// Holds whatever ToIPAddress produced when set through IpAddressBind, or the raw text when
        /// set through IpAddress.
        /// </summary>
        private string _ipAddressBind;
        private string _subnetMaskBind;
        private string _gatewayAddressBind;

        [ParameterBind(1)]
        public string IpAddressBind
        {
            get
            {
                // Trim on a null field throws NullReferenceException, so one of the two setters
                // must run before this getter is read.
                return ParameterHelper.FromIPAddress(_ipAddressBind.Trim());
            }
            set
            {
                _ipAddressBind = ParameterHelper.ToIPAddress(value);
            }
        }

        [IPAddressVerifier("IpAddress")]
        public string IpAddress
        {
            get
            {
                return _ipAddressBind;
            }
            set
            {
                _ipAddressBind = value;
            }
        }

        [ParameterBind(2)]
        public string SubnetMaskBind
        {
            get
            {
                return ParameterHelper.FromIPAddress(_subnetMaskBind.Trim());
            }
            set
            {
                _subnetMaskBind = ParameterHelper.ToIPAddress(value);
            }
        }

        [IPAddressVerifier("SubnetMask")]
        public string SubnetMask
        {
            get
            {
                return _subnetMaskBind;
            }
            set
            {
                _subnetMaskBind = value;
            }
        }

        [ParameterBind(3)]
        public string GatewayAddressBind
        {
            get
            {
                return ParameterHelper.FromIPAddress(_gatewayAddressBind.Trim());
            }
            set
            {
                _gatewayAddressBind = ParameterHelper.ToIPAddress(value);
            }
        }

        [IPAddressVerifier("GatewayAddress")]
        public string GatewayAddress
        {
            get
            {
                return _gatewayAddressBind;
            }
            set
            {
                _gatewayAddressBind = value;
            }
        }

        #region IDeviceBinding Members
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }
}
