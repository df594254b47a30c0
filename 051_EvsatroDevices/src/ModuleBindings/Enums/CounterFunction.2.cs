/*
 * Seven counter setting enums, each numbered implicitly from 0 in declaration order, so reordering
 * members changes their values. CounterAfterMaximumCount.Zero and CounterAfterMinimumCount.Zero
 * are both 0 but belong to different types.
 */
using System.Diagnostics.CodeAnalysis;

namespace Evsatro.Devices.ModuleBindings.Enums
{
    public enum CounterFunction
    {
        PulseCount,
        Frequency,
        Period
    }

    public enum CounterFilter
    {
        T0_5us,
        T2us,
        T20us,
        T200us
    }

    public enum CounterMode
    {
        ACountUpBCountDown,
        AUp0BDown1Bcount,
        ABQuadrature2x,
        ABQuadrature4x
    }

    public enum CounterAfterMaximumCount
    {
        Zero,
        MinPrs
    }

    public enum CounterAfterMinimumCount
    {
        Zero,
        Max
    }

    public enum CounterForOutputT0T1
    {
        Counter0,
        Counter1
    }

    public enum CounterForOutputT2T3
    {
        Counter2,
        Counter3
    }
}
