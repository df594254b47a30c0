/*
 * Wrapper for a nested enumeration element. The enumeration members are inherited and cast the
 * element to IEnumerationDataElement.
 */
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    public class ScriptEnumDataElement : ScriptDataElement, IScriptEnumerationDataElement
    {
        #region Constructors

        internal ScriptEnumDataElement(ScriptBaseDataElement parentElement, IDataElement element) : base(parentElement, element){}

        #endregion
    }
}
