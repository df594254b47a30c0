/*
 * Wraps a top-level device parameter for scripts and is the root of the data element chain. It
 * keeps the parameter set wrapper and the parameter id and looks the parameter up by id on each
 * access, so it follows the set's current state. Writes go through the set's
 * PerformWithWriteableCopy and find the parameter by id again in that copy. Create chooses among
 * five subclasses, which only mark which script interfaces apply.
 */
using System;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    #region ScriptDeviceParameter

    public abstract class ScriptDeviceParameter : ScriptBaseDataElement, IScriptDeviceParameter
    {
        /// <summary>
        /// The id, not the parameter object, is what ties this wrapper to its parameter.
        /// </summary>
        readonly long _ownId;
        readonly ScriptDeviceParameterSet _parentSet;

        protected ScriptDeviceParameter(ScriptDeviceParameterSet parentSet, IParameter parameter)
            : base(parameter)
        {
            _parentSet = parentSet;
            _ownId = parameter.Id;
        }

        /// <summary>
        /// Null ends the parent chain. DataElement and PerformWithWriteableCopy are overridden
        /// here, so resolution stops at this level.
        /// </summary>
        internal override ScriptBaseDataElement ParentElement { get { return null; } }

        /// <summary>
        /// Returns itself, which ends the DeviceParameter lookup of nested elements.
        /// </summary>
        internal override ScriptDeviceParameter DeviceParameter { get { return this; } }

        #region Factories

        /// <summary>
        /// Uses the same flag order as the data element factory. Subelements win, then enumeration,
        /// split by range; otherwise range or plain value.
        /// </summary>
        internal static ScriptDeviceParameter Create(ScriptDeviceParameterSet parentSet, IParameter parameter)
        {
            if (parameter.HasSubElements) return new ScriptCompoundDeviceParameter(parentSet, parameter);
            if (parameter.IsEnumeration) {
                return parameter.IsRangeType ? new ScriptRangeEnumDeviceParameter(parentSet, parameter)
                    : (ScriptDeviceParameter) new ScriptEnumDeviceParameter(parentSet, parameter);
            }
            return parameter.IsRangeType ? new ScriptRangeDeviceParameter(parentSet, parameter)
                : (ScriptDeviceParameter) new ScriptValueDeviceParameter(parentSet, parameter);
        }

        #endregion

        /// <summary>
        /// Looked up in the set by id on every call.
        /// </summary>
        IParameter Parameter { get { return this._parentSet.ParameterSet.GetParameter(this._ownId); } }

        protected internal override IDataElement DataElement { get { return this.Parameter; } }

        protected internal override void PerformWithWriteableCopy(System.Action<IDataElement> action)
        {
            // The action receives the parameter with this id taken from the set's writeable copy,
            // not the instance that Parameter returns.
            this._parentSet.PerformWithWriteableCopy(parameterSet =>
                action(parameterSet.GetParameter(this._ownId)));
        }

        #region IDataElement members

        #region IScriptBaseDataElement members

        /// <returns>A script object representing the base object, e.g. a device object.</returns>
        public override object parent { get { return this._parentSet; } }

        /// <summary>
        /// Returns itself, so nested elements that ask their parent for parameter end here.
        /// </summary>
        public override IScriptDeviceParameter parameter { get { return this; } }

        public long id { get { return this._ownId; } }

        public String name { get { return this.Parameter.VisibleName; } }

        /// <summary>
        /// The argument chooses the access right: false for offline, true for online, as the
        /// property names say.
        /// </summary>
        public AccessRight offline_access_rights { get { return this.Parameter.GetAccessRight(false); } }

        public AccessRight online_access_rights { get { return this.Parameter.GetAccessRight(true); } }

        public bool downloaded_with_ioconfig { get { return this.Parameter.Download; } }

        public ChannelType channel_type { get { return this.Parameter.ChannelType; } }

        /// <summary>
        /// Casts to IParameter2, which throws InvalidCastException for parameters without it.
        /// iec_type and param_type cast to IParameter6 and IParameter10 in the same way.
        /// </summary>
        public DiagType diagnostic_type { get { return ((IParameter2) this.Parameter).DiagType; } }

        public String type_string { get { return this.Parameter.GetTypeString(); } }

        public String section
        {
            get { return Common.MakeSectionString(Parameter.Section); }
        }

        public String iec_type { get { return ((IParameter6) this.Parameter).IecType; } }

        public String param_type { get { return ((IParameter10) this.Parameter).ParamType; } }

        #endregion

        /// <summary>
        /// read_online_value and write_online_value reach the device through this when they check
        /// the primary project.
        /// </summary>
        public IExtendedObject<IScriptObject> get_device_object() {
            return this._parentSet.get_device_object();
        }

        #endregion
    }

    #endregion

    #region ScriptCompoundDeviceParameter

    /// <summary>
    /// Its explicit non-generic enumerator forwards to the inherited generic one.
    /// </summary>
    public class ScriptCompoundDeviceParameter : ScriptDeviceParameter, IScriptCompoundDataElement
    {
        internal ScriptCompoundDeviceParameter(ScriptDeviceParameterSet parentSet, IParameter parameter) : base(parentSet, parameter) { }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
    }

    #endregion

    #region ScriptValueDeviceParameter

    public class ScriptValueDeviceParameter : ScriptDeviceParameter, IScriptValueDataElement
    {
        internal ScriptValueDeviceParameter(ScriptDeviceParameterSet parentSet, IParameter parameter) : base(parentSet, parameter) { }
    }

    #endregion

    #region ScriptEnumDeviceParameter

    public class ScriptEnumDeviceParameter : ScriptDeviceParameter, IScriptEnumerationDataElement
    {
        internal ScriptEnumDeviceParameter(ScriptDeviceParameterSet parentSet, IParameter parameter) : base(parentSet, parameter) { }
    }

    #endregion

    #region ScriptRangeDeviceParameter

    public class ScriptRangeDeviceParameter : ScriptDeviceParameter, IScriptRangeDataElement
    {
        internal ScriptRangeDeviceParameter(ScriptDeviceParameterSet parentSet, IParameter parameter) : base(parentSet, parameter) { }
    }

    #endregion

    #region ScriptRangeEnumDeviceParameter

    /// <summary>
    /// Chosen by Create when a parameter is both enumeration and range type.
    /// </summary>
    public class ScriptRangeEnumDeviceParameter : ScriptDeviceParameter, IScriptRangeDataElement, IScriptEnumerationDataElement
    {
        internal ScriptRangeEnumDeviceParameter(ScriptDeviceParameterSet parentSet, IParameter parameter) : base(parentSet, parameter) { }
    }

    #endregion
}
