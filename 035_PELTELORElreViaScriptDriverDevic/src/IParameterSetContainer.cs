using System;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>A script object that holds a parameter set: a device, or an explicit connector.</summary>
    internal interface IParameterSetContainer
    {
        IParameterSet ParameterSet { get; }

        void PerformWithWriteableCopy(Action<IParameterSet> action);

        IExtendedObject<IScriptObject> get_device_object();
    }
}
