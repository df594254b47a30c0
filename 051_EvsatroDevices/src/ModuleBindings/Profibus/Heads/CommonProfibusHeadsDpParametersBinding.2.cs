/*
 * Describes the DP parameters shared by the Profibus head devices as bindable, exportable
 * properties: station address, minimum response time, a station-status byte, watchdog settings,
 * eight group flags and a symbolic-values switch. Each ParameterBind key, with its optional path,
 * ties a property to a device parameter, and Exportable marks what import and export see. Two bit
 * views share one byte with its exported whole-byte form. The two watchdog factors are derived
 * from the single exported watchdog time and are written back into it.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.DeviceBinding.DefaultAccessProviders;
using ImportExport.Attributes;
using Evsatro.Utilities;
using System;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads
{
    public abstract class CommonProfibusHeadsDpParametersBinding : IDeviceBinding
    {
        #region Machine Generated Code

        [ParameterBind(327681)]
        [Exportable]
        public byte StationAddress { get; set; }

        [ParameterBind(327680, "minTsdr")]
        [Exportable]
        public byte MinTsdr { get; set; }

        /// <summary>
        /// Backing byte shared by HighBitLockUnloc, LowBitLockUnloc and LockUnlock, so a write
        /// through any one of them is seen by the other two.
        /// </summary>
        private byte _lockUnlock;

        /// <summary>
        /// Reads and writes position 1 of the shared byte through OperatingOverBytes, and binds to
        /// stationStatus with mask 128; LowBitLockUnloc below uses position 0 and mask 64.
        /// </summary>
        [ParameterBind(327680, "stationStatus")]
        [MaskedAccessProvider(128)]
        public bool HighBitLockUnloc
        {
            get => Convert.ToBoolean(OperatingOverBytes.GetValueFromByte(_lockUnlock, 1)); set => OperatingOverBytes.SetValueToByte(ref _lockUnlock, 1, Convert.ToInt32(value));
        }

        [ParameterBind(327680, "stationStatus")]
        [MaskedAccessProvider(64)]
        public bool LowBitLockUnloc
        {
            get => Convert.ToBoolean(OperatingOverBytes.GetValueFromByte(_lockUnlock, 0)); set => OperatingOverBytes.SetValueToByte(ref _lockUnlock, 0, Convert.ToInt32(value));
        }

        [Exportable]
        public byte LockUnlock
        {
            get => _lockUnlock; set => _lockUnlock = value;
        }

        [ParameterBind(327680, "stationStatus")]
        [MaskedAccessProvider(8)]
        [Exportable]
        public bool Watchdogcontrol { get; set; }

        /// <summary>
        /// Scratch fields. Each factor getter overwrites both of them from WhatchdogTime, and each
        /// setter rebuilds WhatchdogTime from both, so a setter combines its new value with
        /// whatever the other field last held.
        /// </summary>
        private int _watchdogFactor1, _watchdogFactor2;

        [ParameterBind(327680, "wdFact1")]
        public int WhatchdogFactor1
        {
            get
            {
                // The cast to uint makes a negative WhatchdogTime wrap to a large value before it
                // is split into factors.
                ProfibusHelper.GetWatchdogFactor((uint)WhatchdogTime, out _watchdogFactor1, out _watchdogFactor2);

                return _watchdogFactor1;
            }

            set
            {
                _watchdogFactor1 = value;
                WhatchdogTime = ProfibusHelper.GetWatchdogTime(_watchdogFactor1, _watchdogFactor2);
            }
        }

        [ParameterBind(327680, "wdFact2")]
        public int WhatchdogFactor2
        {
            get
            {
                ProfibusHelper.GetWatchdogFactor((uint)WhatchdogTime, out _watchdogFactor1, out _watchdogFactor2);

                return _watchdogFactor2;
            }

            set
            {
                _watchdogFactor2 = value;
                WhatchdogTime = ProfibusHelper.GetWatchdogTime(_watchdogFactor1, _watchdogFactor2);
            }
        }

        /// <summary>
        /// Only this exported time is kept between calls; the factor properties are bound but not
        /// exported, and their getters always recompute from it.
        /// </summary>
        [Exportable]
        public int WhatchdogTime { get; set; }

        /// <summary>
        /// Eight flags on the same "group" parameter, with masks 1 through 128, each a distinct
        /// power of two.
        /// </summary>
        [ParameterBind(327680, "group")]
        [MaskedAccessProvider(1)]
        [Exportable]
        public bool GroupEnabled1 { get; set; }


        [ParameterBind(327680, "group")]
        [MaskedAccessProvider(2)]
        [Exportable]
        public bool GroupEnabled2 { get; set; }


        [ParameterBind(327680, "group")]
        [MaskedAccessProvider(4)]
        [Exportable]
        public bool GroupEnabled3 { get; set; }


        [ParameterBind(327680, "group")]
        [MaskedAccessProvider(8)]
        [Exportable]
        public bool GroupEnabled4 { get; set; }


        [ParameterBind(327680, "group")]
        [MaskedAccessProvider(16)]
        [Exportable]
        public bool GroupEnabled5 { get; set; }


        [ParameterBind(327680, "group")]
        [MaskedAccessProvider(32)]
        [Exportable]
        public bool GroupEnabled6 { get; set; }


        [ParameterBind(327680, "group")]
        [MaskedAccessProvider(64)]
        [Exportable]
        public bool GroupEnabled7 { get; set; }


        [ParameterBind(327680, "group")]
        [MaskedAccessProvider(128)]
        [Exportable]
        public bool GroupEnabled8 { get; set; }

        [ParameterBind(524288)]
        [Exportable]
        public bool SymbolicValues { get; set; }

        #endregion

        #region IDeviceBinding Members

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// MetaObject stays null until this is called.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }
}
