// Stand-in for the host platform: an adapter with fixed slots.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface ISlotAdapter : IAdapter
    {
    }
}
