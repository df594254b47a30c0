// Stand-in for the host platform: a key/value entry of an INI section. The key is trimmed and in
// lower case, the value trimmed.
using System.Globalization;

namespace _3S.ElreVia.IniFiles
{
    public class IniSectionEntry
    {
        private readonly string _key;
        private readonly string _value;

        public IniSectionEntry(string stKey, string stValue)
        {
            _key = stKey.Trim().ToLowerInvariant();
            _value = stValue.Trim();
        }

        public string GetKey()
        {
            return _key;
        }

        public string GetValue()
        {
            return _value;
        }

        /// <summary>The value as a decimal number, or a hexadecimal one with a "0x" prefix.</summary>
        public int GetValueInt()
        {
            string stValue = _value.ToLowerInvariant();
            if (stValue.StartsWith("0x"))
            {
                return int.Parse(stValue.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return int.Parse(stValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
