/*
 * Binds SNTP service settings. All properties share one parameter identifier and are told apart by
 * the name string in their ParameterBind. The time zone and both server addresses each use a Bind
 * property that converts between the parameter form and a backing field, plus an exported plain
 * property that reads or writes that field directly under a verifier.
 */
using System.Globalization;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ModuleBindings.Verifiers;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    public class CommonSntpBinding : IDeviceBinding
    {
        private string _timeZone;
        private string _firstSntpServerIpBind;
        private string _secondSntpServerIpBind;

        [ParameterBind(0x80000501, "SNTP_SERVICE_ENABLE_DISABLE")]
        [Exportable]
        public EnabledDisabledEnum SntpServiceEnable { get; set; }

        [ParameterBind(0x80000501, "PERIOD_FOR_SNTP_SYNCHRONIZATION")]
        [Exportable]
        public int SntpSynchronizationPeriod { get; set; }

        [ParameterBind(0x80000501, "MIN_ERROR_BEFORE_CLOCK_UPDATE")]
        [Exportable]
        public int MinErrorBeforeClockUpdate { get; set; }

        [ParameterBind(0x80000501, "TIMEZONE")]
        public string TimeZoneBind
        {
            // Only swaps ':' for '.', so the zero padding added by the setter is kept; for
            // example, "-03:50" is returned as "-03.50".
            get => _timeZone.Replace(':', '.');
            // Worked example with "-3.5": it parses below zero, so the sign is "-". Stripped of
            // the minus it becomes "3.5", which splits into "3" and "5". These are padded to "03"
            // and "50", giving "-03:50". A value with no dot has no split[1] and throws, and a
            // non-numeric value already fails in float.Parse.
            set
            {
                // The sign comes from the parsed number rather than from the whole-hour part, so
                // "-0.5" keeps its minus and becomes "-00:50".
                var sign = float.Parse(value, CultureInfo.InvariantCulture) < 0 ? "-" : string.Empty;
                var split = value.Trim().Trim('-').Split('.');

                _timeZone = $"{sign}{split[0].PadLeft(2, '0')}:{split[1].PadRight(2, '0')}";
            }
        }

        [TimeZoneVerifier]
        [Exportable]
        public string TimeZone
        {
            get => _timeZone;
            set => _timeZone = value;
        }

        [ParameterBind(0x80000501, "IP_ADD_OF_FIRST_SNTP_SERVER")]
        public string FirstSntpServerIpBind
        {
            get => _firstSntpServerIpBind.Trim().FromIPAddress();
            set => _firstSntpServerIpBind = value.ToIPAddress();
        }

        [Evsatro.Devices.ModuleBindings.Verifiers.IPAddressVerifier(nameof(FirstSntpServerIp))]
        [Exportable]
        public string FirstSntpServerIp
        {
            get => _firstSntpServerIpBind;
            set => _firstSntpServerIpBind = value;
        }

        [ParameterBind(0x80000501, "IP_ADD_OF_SECOND_SNTP_SERVER")]
        public string SecondSntpServerIpBind
        {
            get => _secondSntpServerIpBind.FromIPAddress();
            set => _secondSntpServerIpBind = value.ToIPAddress();
        }

        [Evsatro.Devices.ModuleBindings.Verifiers.IPAddressVerifier(nameof(SecondSntpServerIp))]
        [Exportable]
        public string SecondSntpServerIp
        {
            get => _secondSntpServerIpBind;
            set => _secondSntpServerIpBind = value;
        }

        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
