/*
 * Parses strings into int and bool. For bool it accepts the framework's true/false text and also
 * the integers 0 and 1.
 */
using System;
using _3S.ElreVia.Core.Components;

namespace CdsObjectsHelper.Devices
{
    [TypeGuid("{223c3af3-8348-41b0-a247-8c55d8fc13be}")]
    public class ValueParser : IValueParser
    {
        public bool TryParseInt32(string value, out int result)
        {
            return Int32.TryParse(value, out result);
        }

        public bool TryParseBool(string value, out bool result)
        {
            if (Boolean.TryParse(value, out result))
                return true;
            if (!TryParseInt32(value, out var intResult))
                return false;
            // Any other integer is rejected; for example, "2" returns false, "1" gives true and
            // "0" gives false.
            if (!(intResult == 0 || intResult == 1))
                return false;
            result = intResult == 1;
            return true;
        }
    }
}
