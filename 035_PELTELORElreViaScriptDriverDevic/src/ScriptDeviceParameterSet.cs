using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>
    /// The parameters of a device or connector, indexed by parameter id. The set is read from its
    /// container on every access, so it follows the object's current state.
    /// </summary>
    public class ScriptDeviceParameterSet : IScriptDeviceParameterSet
    {
        private readonly IParameterSetContainer _container;

        internal ScriptDeviceParameterSet(IParameterSetContainer container)
        {
            _container = container;
        }

        internal IParameterSet ParameterSet
        {
            get { return _container.ParameterSet; }
        }

        internal void PerformWithWriteableCopy(Action<IParameterSet> action)
        {
            _container.PerformWithWriteableCopy(action);
        }

        public IScriptDeviceParameter this[long id]
        {
            get
            {
                if (!ParameterSet.Contains(id))
                    throw new KeyNotFoundException(string.Format("No parameter with id {0}.", id));
                return ScriptDeviceParameter.Create(this, ParameterSet.GetParameter(id));
            }
        }

        public int Count
        {
            get { return ParameterSet.Cast<IParameter>().Count(); }
        }

        public int __len__()
        {
            return Count;
        }

        public IExtendedObject<IScriptObject> get_device_object()
        {
            return _container.get_device_object();
        }

        public IEnumerator<IScriptDeviceParameter> GetEnumerator()
        {
            return ParameterSet.Cast<IParameter>().Select(p => (IScriptDeviceParameter)ScriptDeviceParameter.Create(this, p)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The host parameters of a connector, whose elements may be mapped to I/O.</summary>
    public class ScriptMappableDeviceParameterSet : ScriptDeviceParameterSet
    {
        internal ScriptMappableDeviceParameterSet(IParameterSetContainer container)
            : base(container)
        {
        }
    }
}
