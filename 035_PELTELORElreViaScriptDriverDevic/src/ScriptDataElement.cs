/*
 * Base for nested element wrappers. Each one holds its parent wrapper and reaches the real element
 * by walking up the chain by identifier. Reads resolve ParentElement.DataElement[identifier]
 * recursively up to the device parameter. Writes nest the action inside the parent's
 * PerformWithWriteableCopy, so each level looks its child up again by identifier in the writeable
 * copy.
 */
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    public abstract class ScriptDataElement : ScriptBaseDataElement, IScriptDataElement2
    {
        readonly ScriptBaseDataElement _parentElement;

        internal override ScriptBaseDataElement ParentElement { get { return this._parentElement; } }

        #region Constructors

        protected ScriptDataElement(ScriptBaseDataElement parentElement, IDataElement element) : base(element) {
            this._parentElement = parentElement;
        }

        #endregion

        #region ScriptBaseDataElement

        internal override ScriptDeviceParameter DeviceParameter { get { return ParentElement.DeviceParameter; } }

        /// <summary>
        /// For the path parameter, "a", "b", the element "b" resolves as
        /// parameter.DataElement["a"]["b"] on every access.
        /// </summary>
        protected internal override IDataElement DataElement { get { return ParentElement.DataElement[this.identifier]; } }

        protected internal override void PerformWithWriteableCopy(System.Action<IDataElement> action)
        {
            ParentElement.PerformWithWriteableCopy(
                parentElement => action(parentElement[this.identifier]));
        }

        public override object parent { get { return this.ParentElement; } }

        public override IScriptDeviceParameter parameter { get { return this.ParentElement.parameter; } }

        #endregion
    }
}
