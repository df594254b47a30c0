/*
 * Declares a lookup that returns a string predicate for a given PLC identification.
 */
using _3S.ElreVia.Core.Device;
using System;

namespace Evsatro.DiagramEditor
{
    public interface IProfileConstraintsProvider
    {
        Predicate<string> GetProfileConstraints(IDeviceIdentification plcIdentification);
    }
}
