/*
 * One choice of an enumeration data element as scripts see it: value text and index are fixed at
 * construction. The visible name is taken from the enumeration value, and falls back to the value
 * text when that value is null.
 */
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>One choice of an enumeration data element: its value text, index and visible name.</summary>
    public class ScriptEnumerationValue : IScriptEnumerationValue
    {
        private readonly ScriptBaseDataElement _element;
        private readonly IEnumerationValue _enumerationValue;

        internal ScriptEnumerationValue(ScriptBaseDataElement element, int nIndex, IEnumerationValue enumerationValue, string stValue)
        {
            _element = element;
            _enumerationValue = enumerationValue;
            index = nIndex;
            value = stValue;
        }

        public string value { get; }

        public int index { get; }

        public string visible_name
        {
            get { return _enumerationValue == null ? value : _enumerationValue.VisibleName; }
        }
    }
}
