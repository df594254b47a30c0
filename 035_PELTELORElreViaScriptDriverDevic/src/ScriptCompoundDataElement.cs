/*
 * Wrapper for a nested element with subelements. It adds only the non-generic
 * IEnumerable.GetEnumerator, which forwards to the inherited generic enumerator so subelements are
 * wrapped the same way.
 */
using System.Collections;
using System.Collections.Generic;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    public class ScriptCompoundDataElement : ScriptDataElement, IScriptCompoundDataElement
    {
        #region Constructors

        internal ScriptCompoundDataElement(ScriptBaseDataElement parentElement, IDataElement element)
            : base(parentElement, element)
        {
        }

        #endregion

        #region IEnumerable members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
