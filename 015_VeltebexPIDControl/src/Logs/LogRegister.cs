/*
 * One decoded log register: the interval Dt, the three PID values, and an absolute time filled in
 * after reading. ToCsv formats it as a single CSV line.
 */
using System;
using System.Globalization;

namespace Veltebex.PIDControl.Logs
{
    internal class LogRegister
    {
        /// <summary>
        /// Matches the 16 bytes ReadRegister consumes per register.
        /// </summary>
        public const byte RegisterSize = 16;

        private ushort _dt;
        private DateTime _hour;
        private float _pa;
        private float _vm;
        private float _va;

        //Interval between the recordings
        public ushort Dt
        {
            get { return _dt; }
            set { _dt = value; }
        }

        //Exact time
        public DateTime Hour
        {
            get { return _hour; }
            set { _hour = value; }
        }

        //SP of PID
        public float Pa
        {
            get { return _pa; }
            set { _pa = value; }
        }

        //PV of PID
        public float Vm
        {
            get { return _vm; }
            set { _vm = value; }
        }

        //MV of PID
        public float Va
        {
            get { return _va; }
            set { _va = value; }
        }

        /// <summary>
        /// Writes ms, Hour, Pa, Va, Vm in that order. The / and : in the format become the current
        /// culture's separators, while the numbers use invariant culture. Hour must be set first,
        /// or it prints DateTime.MinValue.
        /// </summary>
        public string ToCsv(ulong ms)
        {
            return ms.ToString(CultureInfo.InvariantCulture) + ";" + Hour.ToString("MM/dd/yyyy HH:mm:ss.fff") + ";" + Pa.ToString(CultureInfo.InvariantCulture) + ";" + Va.ToString(CultureInfo.InvariantCulture) + ";" + Vm.ToString(CultureInfo.InvariantCulture);
        }
    }
}
