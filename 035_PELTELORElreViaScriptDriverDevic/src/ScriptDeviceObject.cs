/*
 * Exposes a script object whose object is a device to scripts: driver info and device parameters
 * are new wrapper objects built over this object on every read. As a parameter-set container it
 * reads the DeviceParameterSet of the readable device, and for writing it runs the caller's action
 * on that set of a writeable copy, cast to IDeviceObject5 in both cases. The device identification
 * also comes from the readable device.
 */
using System;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    /// <summary>
    /// Script view of a device object: its identification, driver settings and parameters. It also
    /// serves as the parameter-set container of the device parameters.
    /// </summary>
    public class ScriptDeviceObject : ScriptCommonBaseGeneric<IDeviceObject2>, IScriptDeviceObject, IParameterSetContainer
    {
        public ScriptDeviceObject(IScriptObject baseObject)
            : base(baseObject)
        {
        }

        public IScriptDriverInfo driver_info
        {
            get { return new ScriptDriverInfo(this); }
        }

        public IScriptDeviceParameterSet device_parameters
        {
            get { return new ScriptDeviceParameterSet(this); }
        }

        IParameterSet IParameterSetContainer.ParameterSet
        {
            get { return ((IDeviceObject5)GetReadable()).DeviceParameterSet; }
        }

        void IParameterSetContainer.PerformWithWriteableCopy(Action<IParameterSet> action)
        {
            PerformWithWriteableCopy(device => action(((IDeviceObject5)device).DeviceParameterSet));
        }

        /// <summary>
        /// Builds a new script object from the project and guid of the wrapped base object, through
        /// the script driver projects service.
        /// </summary>
        public IExtendedObject<IScriptObject> get_device_object()
        {
            return APEnvironment.ScriptDriverProjects.CreateScriptObject(BaseObject.project, BaseObject.guid);
        }

        protected override IDeviceIdentification GetInternalDeviceId()
        {
            return GetReadable().DeviceIdentification;
        }
    }
}
