/*
 * Exposes a device's driver settings to scripts as properties and setter methods. Every read goes
 * through GetReadable, which casts the device's current DriverInfo to the interface version a
 * member needs. Every write goes through PerformWithWriteableCopy, which runs a lambda on the
 * DriverInfo of the device handed out by the script device object. Setters for the I/O application
 * and the bus cycle task first check their target by walking the project object tree with
 * CollectObjectGuids, which skips hidden objects. The "always update variables" mode is stored as
 * a flag plus a mode; the flag is read and written through IDriverInfo6 or a generic XML function
 * call.
 */
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using DeviceObject = _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.TargetSettings;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;
using _3S.ElreVia.TaskConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    public class ScriptDriverInfo : IScriptDriverInfo
    {
        /// <summary>
        /// All reads and writes of driver settings pass through this script device object.
        /// </summary>
        private readonly ScriptDeviceObject _scriptDeviceObject;

        internal ScriptDriverInfo(ScriptDeviceObject scriptDeviceObject)
        {
            _scriptDeviceObject = scriptDeviceObject;
        }

        /// <summary>
        /// The cast is a direct one, so it throws InvalidCastException when the driver info does
        /// not implement TDriverInfo. Each member therefore works only on devices whose driver info
        /// implements the version that member asks for.
        /// </summary>
        internal TDriverInfo GetReadable<TDriverInfo>() where TDriverInfo : _3S.ElreVia.DeviceObject.IDriverInfo
        {
            return (TDriverInfo)_scriptDeviceObject.GetReadable().DriverInfo;
        }

        /// <summary>
        /// The cast to TDriverInfo happens inside the callback, on the DriverInfo of the device
        /// that PerformWithWriteableCopy supplies, not on the readable one.
        /// </summary>
        internal void PerformWithWriteableCopy<TDriverInfo>(Action<TDriverInfo> action) where TDriverInfo : _3S.ElreVia.DeviceObject.IDriverInfo
        {
            _scriptDeviceObject.PerformWithWriteableCopy(device =>
            {
                action((TDriverInfo)device.DriverInfo);
            });
        }

        public bool can_set_io_application { get { return GetReadable<IDriverInfo2>().CanSetIoApplication; } }

        public Guid io_application
        {
            get
            {
                var driverInfo = GetReadable<IDriverInfo2>();
                // When the I/O application cannot be set, this reports Guid.Empty rather than the
                // stored value.
                return driverInfo.CanSetIoApplication ? driverInfo.IoApplication : Guid.Empty;
            }
            set
            {
                if (GetReadable<IDriverInfo2>().CanSetIoApplication)
                {
                    // Guid.Empty skips the check, which clears the setting. Any other GUID must
                    // belong to an application object somewhere below this device.
                    if (value != Guid.Empty && !IsAppliactionInDevice(value))
                        throw new ArgumentException(Strings.NoApplicationWithTheGivenObjectGuidIsInTheDevice);
                    PerformWithWriteableCopy<IDriverInfo2>(drvInfo => { drvInfo.IoApplication = value; });
                }
                else
                    throw new InvalidOperationException(Strings.IOApplicationCanNotBeSet);
            }
        }

        /// <summary>
        /// Checks run in this order: the device must allow setting the I/O application, the object
        /// must be an application, and it must sit below this device. Each failure throws.
        /// </summary>
        public void set_io_application(ScriptEngine.IExtendedObject<IScriptObject> application)
        {
            if (can_set_io_application)
            {
                var baseObj = application.BaseObject;
                var mos = APEnvironment.ObjectMgr.GetMetaObjectStub(baseObj.handle, baseObj.guid);
                // The type test uses the meta object stub's ObjectType, so any type implementing
                // IApplicationObject passes.
                if (typeof(IApplicationObject).IsAssignableFrom(mos.ObjectType))
                {
                    if (!IsAppliactionInDevice(mos.ObjectGuid))
                    {
                        throw new ArgumentException(Strings.GivenApplicationIsNotInTheDevice);
                    }
                    PerformWithWriteableCopy<IDriverInfo2>(drvInfo => { drvInfo.IoApplication = baseObj.guid; });
                }
                else
                    throw new ArgumentException(Strings.GivenObjectIsNoApplicationObject);
            }
            else
                throw new InvalidOperationException(Strings.IOApplicationCanNotBeSet);
        }

        public bool update_ios_while_in_stop
        {
            get { return GetReadable<IDriverInfo4>().UpdateIOsInStop; }
            set { PerformWithWriteableCopy<IDriverInfo4>(drvInfo => { drvInfo.UpdateIOsInStop = value; }); }
        }

        public StopResetBehaviour behaviour_for_outputs_on_stop
        {
            get { return GetReadable<IDriverInfo4>().StopResetBehaviourSetting; }
            set { PerformWithWriteableCopy<IDriverInfo4>(drvInfo => { drvInfo.StopResetBehaviourSetting = value; }); }
        }

        public string user_program_for_stop_reset_behaviour
        {
            get { return GetReadable<IDriverInfo4>().StopResetBehaviourUserProgram; }
            // A null program name is stored as an empty string.
            set { PerformWithWriteableCopy<IDriverInfo4>(drvInfo => { drvInfo.StopResetBehaviourUserProgram = value ?? ""; }); }
        }

        /// <summary>
        /// Combines two stored values. If the always-mapping flag is false, the result is off
        /// whatever the mode holds. If the flag is true, Default maps to cycle_on_task_level and
        /// WithIo maps to cycle_on_bus_level.
        /// </summary>
        public AlwaysUpdateVariablesMode always_update_variables
        {
            get
            {
                if (DriverInfo_GetPlcAlwaysMapping())
                {
                    switch (GetReadable<IDriverInfo11>().PlcAlwaysMappingMode)
                    {
                        case AlwaysMappingMode.Default:
                            return AlwaysUpdateVariablesMode.cycle_on_task_level;
                        case AlwaysMappingMode.WithIo:
                            return AlwaysUpdateVariablesMode.cycle_on_bus_level;
                        default:
                            throw new InvalidOperationException(Strings.UnknownModeForPlcAlwaysMappingMode);
                    }
                }
                else
                    return AlwaysUpdateVariablesMode.off;
            }
            set
            {
                switch (value)
                {
                    // Off only clears the flag and leaves the IDriverInfo11 mode as it was. Both
                    // "on" cases therefore always rewrite the mode.
                    case AlwaysUpdateVariablesMode.off:
                        DriverInfo_SetPlcAlwaysMapping(false);
                        break;
                    case AlwaysUpdateVariablesMode.cycle_on_task_level:
                        // The flag and the mode are written in two separate writeable-copy calls,
                        // flag first.
                        DriverInfo_SetPlcAlwaysMapping(true);
                        PerformWithWriteableCopy<IDriverInfo11>(drvInfo => { drvInfo.PlcAlwaysMappingMode = AlwaysMappingMode.Default; });
                        break;
                    case AlwaysUpdateVariablesMode.cycle_on_bus_level:
                        DriverInfo_SetPlcAlwaysMapping(true);
                        PerformWithWriteableCopy<IDriverInfo11>(drvInfo => { drvInfo.PlcAlwaysMappingMode = AlwaysMappingMode.WithIo; });
                        break;
                    default:
                        throw new ArgumentException(Strings.UnknownModeForAlwaysUpdateVariablesMode);
                }
            }
        }

        /// <summary>
        /// The task name and the task GUID are held by different driver info versions (IDriverInfo
        /// and IDriverInfo5). Each getter reads only its own one.
        /// </summary>
        public string bus_cycle_task_by_name { get { return GetReadable<IDriverInfo>().BusCycleTask; } }

        public Guid bus_cycle_task_by_guid { get { return GetReadable<IDriverInfo5>().BusCycleTaskGuid; } }

        public void set_bus_cycle_task(string name)
        {
            // A null or empty name skips the check and is stored, which clears the task. The check
            // runs against the I/O application that is configured at call time.
            if (!String.IsNullOrEmpty(name) && !IsTaskInIOApplication(name))
                throw new ArgumentException(Strings.NoTaskWithTheGivenNameInTheIOApplication);
            PerformWithWriteableCopy<IDriverInfo>(drvInfo => { drvInfo.BusCycleTask = name; });
        }

        public void set_bus_cycle_task(Guid object_guid)
        {
            // Guid.Empty skips the check. Any other GUID must be a task below the current I/O
            // application.
            if (object_guid != Guid.Empty && !IsTaskInIOApplication(object_guid))
                throw new ArgumentException(Strings.NoTaskWithTheGivenObjectGuidInTheIOApplication);
            PerformWithWriteableCopy<IDriverInfo5>(drvInfo => { drvInfo.BusCycleTaskGuid = object_guid; });
        }

        /// <summary>
        /// Unlike the other overloads, this one has no empty shortcut. The object must be a task
        /// inside the I/O application. The GUID is stored when the driver info also implements
        /// IDriverInfo5; otherwise the task's name is stored.
        /// </summary>
        public void set_bus_cycle_task(ScriptEngine.IExtendedObject<IScriptObject> task)
        {
            var baseObj = task.BaseObject;
            var mos = APEnvironment.ObjectMgr.GetMetaObjectStub(baseObj.handle, baseObj.guid);
            if (typeof (ITaskObject).IsAssignableFrom(mos.ObjectType))
            {
                if (!IsTaskInIOApplication(baseObj.guid))
                {
                    throw new ArgumentException(Strings.GivenTaskIsNotInTheIOApplication);
                }
                // GetReadable<IDriverInfo2> already requires IDriverInfo2 here, before the
                // IDriverInfo5 test.
                if (GetReadable<IDriverInfo2>() is IDriverInfo5)
                {
                    PerformWithWriteableCopy<IDriverInfo5>(drvInfo => { drvInfo.BusCycleTaskGuid = baseObj.guid; });
                }
                else
                    PerformWithWriteableCopy<IDriverInfo>(drvInfo => { drvInfo.BusCycleTask = baseObj.name; });
            }
            else
                throw new ArgumentException(Strings.GivenObjectIsNotATaskObject);
        }

        public bool generate_force_variables
        {
            get { return GetReadable<IDriverInfo7>().CreateForceVariables; }
            set { PerformWithWriteableCopy<IDriverInfo7>(drvInfo => { drvInfo.CreateForceVariables = value; }); }
        }

        public bool enable_diagnosis
        {
            get
            {
                var readableDriverInfo = GetReadable<IDriverInfo>();
                // Returns true only if all three hold: the driver info is IDriverInfo8, the target
                // has the diagnosis placeholder, and the stored flag is set. Short-circuiting
                // means the target settings lookup runs only for IDriverInfo8.
                return readableDriverInfo is IDriverInfo8 && HasPlaceHolder && ((IDriverInfo8)readableDriverInfo).EnableDiagnosis;
            }
            set
            {
                var readableDriverInfo = GetReadable<IDriverInfo>();
                // With IDriverInfo13, the checkbox mode decides: only Enable allows the write,
                // while Disable and Hide throw. Without IDriverInfo13, the write goes straight to
                // IDriverInfo8. The setter does not consult HasPlaceHolder, so the getter can
                // still return false after true is written.
                if (readableDriverInfo is IDriverInfo13)
                {
                    switch (((IDriverInfo13)readableDriverInfo).DiagnosisCheckboxMode)
                    {
                        case DiagnosisCheckboxEnum.Enable:
                            PerformWithWriteableCopy<IDriverInfo8>(drvInfo => { drvInfo.EnableDiagnosis = value; });
                            break;
                        case DiagnosisCheckboxEnum.Disable:
                        case DiagnosisCheckboxEnum.Hide:
                            throw new InvalidOperationException(Strings.DiagnosisCanNotBeEnabledDisabled);
                        default:
                            throw new InvalidOperationException(Strings.UnknownModeForDiagnosisCheckboxEnum);
                    }
                }
                else
                {
                    PerformWithWriteableCopy<IDriverInfo8>(drvInfo => { drvInfo.EnableDiagnosis = value; });
                }
            }
        }

        public bool show_io_warnings_as_errors
        {
            get { return GetReadable<IDriverInfo12>().PlcCreateWarningsAsErros; }
            set { PerformWithWriteableCopy<IDriverInfo12>(drvInfo => { drvInfo.PlcCreateWarningsAsErros = value; }); }
        }

        /// <summary>
        /// Prefers the IDriverInfo6 property. Otherwise it calls the generic function
        /// "GetPlcAlwaysMapping" with an empty Input element and parses the root text of the reply
        /// with XmlConvert.ToBoolean, which accepts "true"/"false" and "1"/"0". If neither route is
        /// available, the result is false.
        /// </summary>
        private bool DriverInfo_GetPlcAlwaysMapping()
        {
            var driverInfo = GetReadable<IDriverInfo>();
            if (driverInfo is IDriverInfo6)
                return (driverInfo as IDriverInfo6).PlcAlwaysMapping;

            if (driverInfo is IGenericInterfaceExtensionProvider)
            {
                if (((IGenericInterfaceExtensionProvider)driverInfo).IsFunctionAvailable("GetPlcAlwaysMapping"))
                {
                    var input = new XmlDocument();
                    input.AppendChild(input.CreateElement("Input"));
                    var result = ((IGenericInterfaceExtensionProvider)driverInfo).CallFunction("GetPlcAlwaysMapping", input);
                    return XmlConvert.ToBoolean(result.DocumentElement.InnerText);
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors the getter. Through the generic route it sends an Input element holding a value
        /// element with "true" or "false". If neither route is available, the call does nothing and
        /// raises no error.
        /// </summary>
        private void DriverInfo_SetPlcAlwaysMapping(bool value)
        {
            var driverInfo = GetReadable<IDriverInfo>();
            if (driverInfo is IDriverInfo6)
            {
                PerformWithWriteableCopy<IDriverInfo6>(drvInfo => { drvInfo.PlcAlwaysMapping = value; });
                return;
            }

            if (driverInfo is IGenericInterfaceExtensionProvider)
            {
                if (((IGenericInterfaceExtensionProvider)driverInfo).IsFunctionAvailable("SetPlcAlwaysMapping"))
                {
                    var input = new XmlDocument();
                    input.AppendChild(input.CreateElement("Input"));
                    input.DocumentElement.AppendChild(input.CreateElement("value"));
                    input.DocumentElement["value"].InnerText = XmlConvert.ToString(value);
                    ((IGenericInterfaceExtensionProvider)driverInfo).CallFunction("SetPlcAlwaysMapping", input);
                }
            }
        }

        /// <summary>
        /// True when the target settings for the device's non-simulation identification exist and
        /// hold a non-empty value for the placeholder library entry of the diagnosis library.
        /// </summary>
        private bool HasPlaceHolder
        {
            get
            {
                var deviceObject = _scriptDeviceObject.GetReadable();
                var targetSettings = APEnvironment.TargetSettingsMgr.Settings.GetTargetSettingsById((deviceObject as IDeviceObject5).DeviceIdentificationNoSimulation);
                if (targetSettings != null && !(String.IsNullOrEmpty(targetSettings.GetStringValue("library-management\\placeholder-libraries\\CAA Device Diagnosis", String.Empty))))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Walks the tree depth first and appends matches in visiting order. The hidden check comes
        /// before the type test and the recursion, so a hidden object drops its whole subtree. A
        /// non-matching object is still descended into: for application, then folder, then task,
        /// the folder is not added but the task is.
        /// </summary>
        private static void CollectObjectGuids(List<Guid> liGuids, int nProjectHandle, Guid[] subGuids, Type objectType, bool bRecursive)
        {
            foreach (Guid guid in subGuids)
            {
                IMetaObjectStub mosSub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, guid);
                if (typeof(IHiddenObject).IsAssignableFrom(mosSub.ObjectType)
                    || APEnvironment.HiddenObjectAdorners.Any(hoa => hoa.ShouldBeHidden(mosSub)))
                {
                    continue;
                }
                if (objectType.IsAssignableFrom(mosSub.ObjectType))
                {
                    liGuids.Add(guid);
                }
                if (bRecursive)
                {
                    CollectObjectGuids(liGuids, nProjectHandle, mosSub.SubObjectGuids, objectType, bRecursive);
                }
            }
        }

        /// <summary>
        /// Resolves the I/O application from the stored IoApplication GUID and throws if no such
        /// object exists. It then collects every visible task below it and compares names with ==,
        /// which is exact and case-sensitive.
        /// </summary>
        private bool IsTaskInIOApplication(string stName)
        {
            var scriptObject = _scriptDeviceObject.BaseObject;
            var mos = APEnvironment.ObjectMgr.GetMetaObjectStub(scriptObject.handle, GetReadable<IDriverInfo2>().IoApplication);
            if (mos != null)
            {
                var liGuids = new List<Guid>();
                CollectObjectGuids(liGuids, scriptObject.handle, mos.SubObjectGuids, typeof(ITaskObject), true);
                foreach (var guid in liGuids)
                {
                    if (APEnvironment.ObjectMgr.GetMetaObjectStub(scriptObject.handle, guid).Name == stName)
                        return true;
                }
                return false;
            }
            else
                throw new InvalidOperationException(Strings.CheckOfNewBusCycleTaskFailedBecauseTheIOApplicationDoesNotExistInThePrimaryProject);
        }

        /// <summary>
        /// Same lookup as the name overload, but it matches the task by object GUID.
        /// </summary>
        private bool IsTaskInIOApplication(Guid objectGuid)
        {
            var scriptObject = _scriptDeviceObject.BaseObject;
            var mos = APEnvironment.ObjectMgr.GetMetaObjectStub(scriptObject.handle, GetReadable<IDriverInfo2>().IoApplication);
            if (mos != null)
            {
                var liGuids = new List<Guid>();
                CollectObjectGuids(liGuids, scriptObject.handle, mos.SubObjectGuids, typeof(ITaskObject), true);
                return liGuids.Contains(objectGuid);
            }
            else
                throw new InvalidOperationException(Strings.CheckOfNewBusCycleTaskFailedBecauseTheIOApplicationDoesNotExistInThePrimaryProject);
        }

        /// <summary>
        /// Searches recursively below the device object itself, not below the I/O application, for
        /// application objects.
        /// </summary>
        private bool IsAppliactionInDevice(Guid objectGuid)
        {
            var scriptObject = _scriptDeviceObject.BaseObject;
            var mos = APEnvironment.ObjectMgr.GetMetaObjectStub(scriptObject.handle, scriptObject.guid);
            var liGuids = new List<Guid>();
            CollectObjectGuids(liGuids, scriptObject.handle, mos.SubObjectGuids, typeof(IApplicationObject), true);
            return liGuids.Contains(objectGuid);
        }
    }
}
