/*
 * Binds SNTP settings that all live under parameter 2147484929 and are told apart by sub-element
 * name: an enable flag, the sync period, the minimum error, the time zone and two server
 * addresses. The time zone and each server address have a bound member that converts the value and
 * a verified member that uses the stored string directly. Both members of each pair share one
 * field.
 */
using System;
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Verifiers;
using Evsatro.Devices.ModuleBindings.CPUs;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Configurations.Helpers;
using System.Globalization;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    public class CommonSntpBinding : IDeviceBinding
    {

        /// <summary>
        /// Stored as a sign, two-digit hours, a colon and two-digit minutes, for example "-03:30".
        /// TimeZoneBind reads it back with the colon turned into a dot.
        /// </summary>
        private string _timeZone;
        private string _firstSntpServerIpBind;
        private string _secondSntpServerIpBind;

        #region Generic Rtu Properties

        [ParameterBind(2147484929, "SNTP_SERVICE_ENABLE_DISABLE")]
        public EnabledDisabledEnum SntpServiceEnable
        {
            get;
            set;
        }

        [ParameterBind(2147484929, "PERIOD_FOR_SNTP_SYNCHRONIZATION")]
        public int SntpSynchronizationPeriod
        {
            get;
            set;
        }

        [ParameterBind(2147484929, "MIN_ERROR_BEFORE_CLOCK_UPDATE")]
        public int MinErrorBeforeClockUpdate
        {
            get;
            set;
        }

        [ParameterBind(2147484929, "TIMEZONE")]
        public string TimeZoneBind
        {
            get
            {
                // Throws NullReferenceException if neither time zone setter has run yet.
                return _timeZone.Replace(':', '.');
            }
            set
            {
                // The sign comes from parsing the whole value as a float; the digits are then
                // split on '.', so the input must contain a dot or splitted[1] throws. For
                // example, "-3.3" parses below zero, trims to "3.3", splits into "3" and "3", and
                // is stored as "-03:30", while "5.45" becomes "05:45". Minutes are padded on the
                // right, so ".3" means 30 minutes.
                String sign = float.Parse(value, CultureInfo.InvariantCulture) < 0 ? "-" : String.Empty;
                String[] splitted = value.Trim().Trim(new Char[] { '-' }).Split(new char[] { '.' });
                _timeZone = String.Format(CultureInfo.InvariantCulture, "{0}{1}:{2}", sign, splitted[0].PadLeft(2, '0'), splitted[1].PadRight(2, '0'));
            }
        }

        [TimeZoneVerifier]
        public string TimeZone
        {
            get
            {
                return _timeZone;
            }
            set
            {
                _timeZone = value;
            }
        }

        [ParameterBind(2147484929, "IP_ADD_OF_FIRST_SNTP_SERVER")]
        public string FirstSntpServerIpBind
        {
            get
            {
                return ParameterHelper.FromIPAddress(_firstSntpServerIpBind.Trim());
            }
            set
            {
                _firstSntpServerIpBind = ParameterHelper.ToIPAddress(value);
            }
        }

        [IPAddressVerifier("FirstSntpServerIp")]
        public string FirstSntpServerIp
        {
            get
            {
                return _firstSntpServerIpBind;
            }
            set
            {
                _firstSntpServerIpBind = value;
            }
        }

        [ParameterBind(2147484929, "IP_ADD_OF_SECOND_SNTP_SERVER")]
        public string SecondSntpServerIpBind
        {
            get
            {
                // Unlike the first server's getter, this one passes the stored value to
                // FromIPAddress without Trim.
                return ParameterHelper.FromIPAddress(_secondSntpServerIpBind);
            }
            set
            {
                _secondSntpServerIpBind = ParameterHelper.ToIPAddress(value);
            }
        }

        [IPAddressVerifier("SecondSntpServerIp")]
        public string SecondSntpServerIp
        {
            get
            {
                return _secondSntpServerIpBind;
            }
            set
            {
                _secondSntpServerIpBind = value;
            }
        }

        #endregion

        #region IDeviceBinding Members
        public _3S.ElreVia.Core.Objects.IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(_3S.ElreVia.Core.Objects.IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }
}
