/*
 * Flags combine with |: PreventDeletion, NoDeviceShape, Dirty and PreventDisconnection each own
 * one bit; None is 0.
 */
using System;

namespace Evsatro.Devices.DeviceData
{
    [Flags]
    public enum DeviceAttributes
    {
        None = 0x00,
        PreventDeletion = 0x01,
        NoDeviceShape = 0x02,
        Dirty = 0x04,
        PreventDisconnection = 0x08,
    }
}
