using _3S.ElreVia.CmpHardwareConfiguration;
using _3S.ElreVia.Core.Objects;

using DeviceBinding;

using Evsatro.Devices.ModuleBindings.AccessProviders;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads
{
    /// <summary>
    ///     The interface that holds the Profibus DP parameters
    /// </summary>
    public abstract class CommonProfibusHeadsDpParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// stationStatus is shared by flags with masks 128, 64 and 8. The group parameter is shared
        /// by masks 1 to 128, one per group, so groups 1 and 3 give 5. The masks within each
        /// parameter must stay disjoint. The two lock/unlock flags live in bits 1 and 0 of this
        /// byte.
        /// </summary>
        private byte _lockUnlock;
        /// <summary>
        /// These cache the factor pair last computed from WhatchdogTime or last written by a
        /// setter.
        /// </summary>
        private int _watchdogFactor1;
        private int _watchdogFactor2;

        /// <summary>
        ///     Gets or sets the station address.
        /// </summary>
        [ParameterBind(327681)]
        public byte StationAddress { get; set; }

        /// <summary>
        ///     Gets or sets the minimum response time.
        /// </summary>
        [ParameterBind(327680, "minTsdr")]
        public byte MinTsdr { get; set; }

        /// <summary>
        ///     Gets or sets the lock / unlock high mask.
        ///     Determines the mask/enable state of the Lock/Unlock error messages.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(128)]
        [ParameterBind(327680, "stationStatus")]
        public bool HighBitLockUnloc
        {
            // Bit 1 of _lockUnlock backs the flag bound to mask 128 of stationStatus. The stored
            // position differs from the mask position, so LockUnlock shows this flag as bit 1, not
            // 128.
            get => System.Convert.ToBoolean(OperatingOverBytes.GetValueFromByte(_lockUnlock, 1));
            set
            {
                OperatingOverBytes.SetValueToByte(ref _lockUnlock, 1, System.Convert.ToInt32(value));
            }
        }

        /// <summary>
        ///     Gets or sets the lock/ unlock low mask.
        ///     Determines the mask/enable state of the Lock / Unlock error messages.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(64)]
        [ParameterBind(327680, "stationStatus")]
        public bool LowBitLockUnloc
        {
            // Bit 0 of _lockUnlock backs the flag bound to mask 64 of stationStatus.
            get => System.Convert.ToBoolean(OperatingOverBytes.GetValueFromByte(_lockUnlock, 0));
            set
            {
                OperatingOverBytes.SetValueToByte(ref _lockUnlock, 0, System.Convert.ToInt32(value));
            }
        }

        /// <summary>
        ///     Gets or sets the lock / unlock values.
        /// </summary>
        public byte LockUnlock
        {
            // Writing LockUnlock replaces both lock/unlock flags at once, since both live in this
            // byte.
            get => _lockUnlock;
            set { _lockUnlock = value; }
        }

        /// <summary>
        ///     Gets or sets the watchdog control.
        ///     Determines the mask/enable state of the bus error messages.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(8)]
        [ParameterBind(327680, "stationStatus")]
        public bool Watchdogcontrol { get; set; }

        /// <summary>
        ///     Calculates and gets the whatchdog factor 1.
        /// </summary>
        [ParameterBind(327680, "wdFact1")]
        public int WhatchdogFactor1
        {
            // Each read recomputes both factors from WhatchdogTime and overwrites the cached pair.
            // The time is what persists, and the factors are derived from it.
            get
            {
                ProfibusHelper.GetWatchdogFactor((uint) WhatchdogTime, out _watchdogFactor1, out _watchdogFactor2);
                return _watchdogFactor1;
            }
            set
            {
                // The time is recomputed with the cached factor 2. After setting factor 1 alone,
                // the time reflects both only if that cache was current. Once factor 2 is also
                // set, the time matches the pair.
                _watchdogFactor1 = value;
                WhatchdogTime = ProfibusHelper.GetWatchdogTime(_watchdogFactor1, _watchdogFactor2);
            }
        }

        /// <summary>
        ///     Calculates and gets the whatchdog factor 2.
        /// </summary>
        [ParameterBind(327680, "wdFact2")]
        public int WhatchdogFactor2
        {
            get
            {
                ProfibusHelper.GetWatchdogFactor((uint) WhatchdogTime, out _watchdogFactor1, out _watchdogFactor2);
                return _watchdogFactor2;
            }
            set
            {
                // The same rule as factor 1 applies here: the time is recomputed with the cached
                // factor 1.
                _watchdogFactor2 = value;
                WhatchdogTime = ProfibusHelper.GetWatchdogTime(_watchdogFactor1, _watchdogFactor2);
            }
        }

        /// <summary>
        ///     Gets or sets the whatchdog time.
        /// </summary>
        public int WhatchdogTime { get; set; }

        /// <summary>
        ///     Gets or sets the group1 Enabled state.
        ///     Determines whether the inputs from group1 must be considered for error reponse or not.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(1)]
        [ParameterBind(327680, "group")]
        public bool GroupEnabled1 { get; set; }

        /// <summary>
        ///     Gets or sets the group2 Enabled state.
        ///     Determines whether the inputs from group2 must be considered for error reponse or not.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(2)]
        [ParameterBind(327680, "group")]
        public bool GroupEnabled2 { get; set; }

        /// <summary>
        ///     Gets or sets the group3 Enabled state.
        ///     Determines whether the inputs from group3 must be considered for error reponse or not.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(4)]
        [ParameterBind(327680, "group")]
        public bool GroupEnabled3 { get; set; }

        /// <summary>
        ///     Gets or sets the group4 Enabled state.
        ///     Determines whether the inputs from group4 must be considered for error reponse or not.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(8)]
        [ParameterBind(327680, "group")]
        public bool GroupEnabled4 { get; set; }

        /// <summary>
        ///     Gets or sets the group5 Enabled state.
        ///     Determines whether the inputs from group5 must be considered for error reponse or not.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(16)]
        [ParameterBind(327680, "group")]
        public bool GroupEnabled5 { get; set; }

        /// <summary>
        ///     Gets or sets the group6 Enabled state.
        ///     Determines whether the inputs from group6 must be considered for error reponse or not.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(32)]
        [ParameterBind(327680, "group")]
        public bool GroupEnabled6 { get; set; }

        /// <summary>
        ///     Gets or sets the group7 Enabled state.
        ///     Determines whether the inputs from group7 must be considered for error reponse or not.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(64)]
        [ParameterBind(327680, "group")]
        public bool GroupEnabled7 { get; set; }

        /// <summary>
        ///     Gets or sets the group8 Enabled state.
        ///     Determines whether the inputs from group8 must be considered for error reponse or not.
        /// </summary>
        [DeviceBinding.AccessProviders.MaskedAccessProvider(128)]
        [ParameterBind(327680, "group")]
        public bool GroupEnabled8 { get; set; }

        /// <summary>
        ///     Gets or sets the symbolic values.
        ///     Defines whether or not the bit variables must be symbolic or not.
        /// </summary>
        [ParameterBind(524288)]
        public bool SymbolicValues { get; set; }

        /// <summary>
        ///     Gets the metaobject.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Only stores the meta object. No parameter values are read from it here.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
