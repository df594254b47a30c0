using System;
using System.Globalization;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// A six-byte network (MAC) address, read from text ("001A2B3C4D5E" or "00-1A-2B-3C-4D-5E"),
    /// from bytes, or from its two words.
    /// </summary>
    public class MacAddress
    {
        private bool _isValid;
        private byte[] _adr = new byte[6];

        public MacAddress()
        {
        }

        public MacAddress(string st)
        {
            SetMacAddress(st);
        }

        public bool IsValid
        {
            get { return _isValid; }
        }

        public byte[] GetMacAddressArray
        {
            get { return _adr; }
        }

        /// <summary>The first two bytes, big-endian; 0 while no address is set.</summary>
        public uint FirstDWord
        {
            get { return IsValid ? (((uint)_adr[0]) << 8) + _adr[1] : 0; }
            set
            {
                _adr[0] = (byte)((value & 0xFF00) >> 8);
                _adr[1] = (byte)(value & 0x00FF);
                _isValid = true;
            }
        }

        /// <summary>The last four bytes, big-endian; 0 while no address is set.</summary>
        public uint SecondDWord
        {
            get { return IsValid ? (((uint)_adr[2]) << 24) + (((uint)_adr[3]) << 16) + (((uint)_adr[4]) << 8) + _adr[5] : 0; }
            set
            {
                _adr[2] = (byte)((value & 0xFF000000L) >> 24);
                _adr[3] = (byte)((value & 0x00FF0000) >> 16);
                _adr[4] = (byte)((value & 0x0000FF00) >> 8);
                _adr[5] = (byte)(value & 0x000000FF);
                _isValid = true;
            }
        }

        /// <summary>Twelve upper-case hex digits, or null while no address is set.</summary>
        public string GetMacAddress()
        {
            if (!IsValid)
            {
                return null;
            }
            string s = string.Empty;
            for (int i = 0; i < 6; i++)
            {
                s += _adr[i].ToString("X2", CultureInfo.InvariantCulture);
            }
            return s;
        }

        /// <summary>The address as "AA-BB-CC-DD-EE-FF", or null while no address is set.</summary>
        public string GetDashedMacAddress()
        {
            string s = GetMacAddress();
            return s == null ? null : s.Insert(2, "-").Insert(5, "-").Insert(8, "-").Insert(11, "-").Insert(14, "-");
        }

        public void SetMacAddress(byte[] address)
        {
            if (address != null && address.Length == 6)
            {
                _adr = address;
                _isValid = true;
            }
            else
            {
                _isValid = false;
            }
        }

        public void SetMacAddress(string st)
        {
            string s = ParseMacAddress(st);
            if (s != null)
            {
                for (int i = 0; i < 6; i++)
                {
                    _adr[i] = byte.Parse(s.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
                _isValid = true;
            }
            else
            {
                _isValid = false;
            }
        }

        /// <summary>
        /// Twelve hex digits from the 12- or 17-character form (any separator character), else
        /// null.
        /// </summary>
        private static string ParseMacAddress(string st)
        {
            if (st == null)
            {
                return null;
            }
            string s = st.Length == 17 ? st.Remove(14, 1).Remove(11, 1).Remove(8, 1).Remove(5, 1).Remove(2, 1) : st;
            if (s.Length != 12)
            {
                return null;
            }
            s = s.ToUpperInvariant();
            foreach (char c in s)
            {
                if (!(char.IsDigit(c) || (c >= 'A' && c <= 'F')))
                {
                    return null;
                }
            }
            return s;
        }
    }

    /// <summary>A network adapter of the controller that an EtherCAT master can use.</summary>
    public class NetworkAdapter
    {
        public string stName;
        public string stDescription;
        public string stMacAddress;

        public override string ToString()
        {
            return stMacAddress;
        }
    }
}
