// Stand-in for the host platform: an adapter with one slot per module; an empty slot holds Guid.Empty.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public class SlotAdapter : ISlotAdapter
    {
        public SlotAdapter(params Guid[] modules)
        {
            Modules = modules;
        }

        public Guid[] Modules { get; set; }

        /// <summary>The slots that hold a module.</summary>
        public int ModulesCount => Array.FindAll(Modules, m => m != Guid.Empty).Length;
    }
}
