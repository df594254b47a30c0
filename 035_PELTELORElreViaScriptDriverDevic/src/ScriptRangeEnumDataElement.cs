/*
 * Wrapper for a nested element that is both enumeration and range type, chosen by Create when both
 * flags are set.
 */
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    public class ScriptRangeEnumDataElement : ScriptDataElement, IScriptRangeDataElement, IScriptEnumerationDataElement
    {
        #region Constructors

        internal ScriptRangeEnumDataElement(ScriptBaseDataElement parentElement, IDataElement element) : base(parentElement, element){}

        #endregion
    }
}
