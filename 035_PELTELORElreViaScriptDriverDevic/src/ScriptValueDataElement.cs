/*
 * Wrapper for a nested plain value element, chosen by Create when an element has no subelements
 * and is neither enumeration nor range type.
 */
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    public class ScriptValueDataElement : ScriptDataElement, IScriptValueDataElement
    {
        #region Constructors

        internal ScriptValueDataElement(ScriptBaseDataElement parentElement, IDataElement element) : base(parentElement, element){}

        #endregion
    }
}
