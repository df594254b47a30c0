/*
 * Exposes a family Guid, the same type as the Family property on ICpuBase.
 */
namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    using System;

    public interface IHasFamily
    {
        Guid Family { get; }
    }
}
