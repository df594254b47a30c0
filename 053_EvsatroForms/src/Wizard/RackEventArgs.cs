using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// Tells the wizard's pages which rack the new-project page selected: its slot count and its
    /// rack data (null when no rack is selected or its data is no rack data).
    /// </summary>
    public class RackEventArgs : EventArgs
    {
        public RackEventArgs(int slots, RackDataBase rackDataBase)
        {
            Slots = slots;
            RackDataBase = rackDataBase;
        }

        public int Slots { get; }

        public RackDataBase RackDataBase { get; }
    }
}
