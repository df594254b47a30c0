/*
 * Wrapper for a nested range element. min_value and max_value are inherited, and this class only
 * adds the IScriptRangeDataElement interface.
 */
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    public class ScriptRangeDataElement : ScriptDataElement, IScriptRangeDataElement
    {
        #region Constructors

        internal ScriptRangeDataElement(ScriptBaseDataElement parentElement, IDataElement element) : base(parentElement, element){}

        #endregion
    }
}
