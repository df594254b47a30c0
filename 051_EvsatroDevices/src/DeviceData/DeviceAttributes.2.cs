/*
 * Declares device attribute flags as powers of two, so they combine, plus an interface reporting
 * whether a power supply is redundant.
 */
using System;

namespace Evsatro.Devices.DeviceData
{
    /// <summary>
    /// Stores DeviceAttributes
    /// </summary>
    [Flags]
    public enum DeviceAttributes
    {
        None = 0,
        PreventDeletion = 1,
        NoDeviceShape = 2,
        Dirty = 4,
        PreventDisconnection = 8,
    };

    public interface IRedundantPowerSupply
    {
        bool IsRedundantPowerSupply { get; }
    }
}
