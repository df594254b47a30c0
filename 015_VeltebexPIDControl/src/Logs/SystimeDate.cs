/*
 * Nine ushort date fields in sequential layout, in the order ReadHeaderDate reads them from the
 * log header.
 */
using System.Runtime.InteropServices;

namespace Veltebex.PIDControl.Logs
{
    [StructLayoutAttribute(LayoutKind.Sequential)]
    public struct SystimeDate
    {
        public ushort Year;
        public ushort Month;
        public ushort Day;
        public ushort Hour;
        public ushort Minute;
        public ushort Second;
        public ushort Millisecond;
        public ushort DayOfWeek;
        public ushort YDay;
    }
}
