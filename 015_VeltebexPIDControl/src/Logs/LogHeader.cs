/*
 * Keeps a 16-byte identifier and header values (two SystimeDate fields and a uint Next) for a log,
 * so the identifier is only replaced whole and is read back as a copy.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Veltebex.PIDControl.Properties;
using System.IO.Ports;

namespace Veltebex.PIDControl.Logs
{
    internal class LogHeader
    {
        public const byte IdBytes = 16;
        public const byte HeaderSize = 56;

        private byte[] _id;
        private SystimeDate _hour;
        private SystimeDate _firstRegister;
        private uint _next;

        public LogHeader()
        {
            this._id = new byte[LogHeader.IdBytes];
        }

        public SystimeDate Hour
        {
            get { return this._hour; }
            set { this._hour = value; }
        }

        public SystimeDate FirstRegister
        {
            get { return _firstRegister; }
            set { _firstRegister = value; }
        }

        public uint Next
        {
            get { return _next; }
            set { _next = value; }
        }

        /// <summary>
        /// Copies the list only when it has exactly IdBytes entries and returns 1; any other length
        /// returns -1 and leaves the old identifier untouched.
        /// </summary>
        public short WriteId(List<byte> list)
        {
            if (list.Count == LogHeader.IdBytes)
            {
                for (int i = 0; i < LogHeader.IdBytes; i++)
                {
                    this._id[i] = list[i];
                }
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Returns a fresh copy, so changes to the result do not reach the stored identifier.
        /// </summary>
        public byte[] ReadId()
        {
            byte[] temp = new byte[LogHeader.IdBytes];

            for (int i = 0; i < LogHeader.IdBytes; i++)
            {
                temp[i] = this._id[i];
            }

            return temp;
        }
    }
}
