/*
 * Reads and rearranges undoable actions whose concrete classes are known only by full type name.
 * It uses reflection on their non-public instance fields. Object, ObjectName and ObjectId choose a
 * field by type name. Add actions hold the value directly, while remove actions hold it on the
 * first element of an _entries array. FindFirstTask scans a list of actions for a task action, and
 * RemoveFromList and ReinsertAt move the wrapped action within such a list.
 */
using System;
using System.Collections;
using System.Reflection;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Wrapper around IUndoableAction to facilitate access to concrete types of undoable action.
    /// SetDeviceName and other actions require different ways to extract the object guid for example.
    /// </summary>
    internal class UndoableActionHelper
    {
        private IUndoableAction _action;
        private string _typeName;

        public UndoableActionHelper(IUndoableAction action)
        {
            _action = action;
            // action must not be null, because GetType on null throws NullReferenceException. Each
            // switch below compares this name exactly, so any other type yields null or
            // Guid.Empty.
            _typeName = action.GetType().FullName;
        }

        public string TypeName => _typeName;

        public IObject Object
        {
            get
            {
                switch (_typeName)
                {
                    case "_3S.CoDeSys.ObjectManager.AddObjectAction":
                        return GetField<IObject>("_obj");
                    case "_3S.CoDeSys.ObjectManager.RemoveSVNodeAction":
                    case "_3S.CoDeSys.ObjectManager.RemoveObjectAction":
                        // Only the first entry is read. An empty _entries array makes list[0]
                        // throw, and a missing field gives null, which the ArrayList constructor
                        // rejects.
                        ArrayList list = new ArrayList(GetField<Array>("_entries"));
                        return GetField<IObject>("_object", list[0]);
                }
                return null;
            }
        }

        public string ObjectName
        {
            get
            {
                switch (_typeName)
                {
                    case "_3S.CoDeSys.ObjectManager.AddObjectAction":
                        return GetField<string>("_stName");
                    case "_3S.CoDeSys.ObjectManager.RemoveSVNodeAction":
                    case "_3S.CoDeSys.ObjectManager.RemoveObjectAction":
                        ArrayList list = new ArrayList(GetField<Array>("_entries"));
                        return GetField<string>("_stName", list[0]);
                }
                return null;
            }
        }
        public Guid ObjectId
        {
            get
            {
                switch (_typeName)
                {
                    case "_3S.CoDeSys.ObjectManager.AddObjectAction":
                        return GetField<Guid>("_objectGuid");
                    case "_3S.CoDeSys.ObjectManager.RemoveSVNodeAction":
                    case "_3S.CoDeSys.ObjectManager.RemoveObjectAction":
                        ArrayList list = new ArrayList(GetField<Array>("_entries"));
                        return GetField<Guid>("_objectGuid", list[0]);
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// This is null when Object is null or is not a device. TaskObject works the same way for
        /// tasks.
        /// </summary>
        public IDeviceObject DeviceObject => Object as IDeviceObject;

        public ITaskObject TaskObject => Object as ITaskObject;
        
        public static UndoableActionHelper FindFirstTask(ArrayList list, int startPosition)
        {
            return FindFirstTask(list, startPosition, null);
        }

        /// <summary>
        /// Returns the first task action at or after startPosition, or null if there is none. A
        /// null or empty taskName accepts any task; otherwise ObjectName must match with an ordinal
        /// comparison. For example, with [device, task "T1", task "T2"], start 0 and name "T2", it
        /// returns index 2.
        /// </summary>
        public static UndoableActionHelper FindFirstTask(ArrayList list, int startPosition, string taskName)
        {
            for (int i = startPosition; i < list.Count; i++)
            {
                UndoableActionHelper helper = new UndoableActionHelper(list[i] as IUndoableAction);
                if (helper.TaskObject != null)
                {
                    if (string.IsNullOrEmpty(taskName) || helper.ObjectName.Equals(taskName, StringComparison.Ordinal))
                    {
                        return helper;
                    }
                }
            }
            return null;
        }

        public static void SetFieldValue(object instance, string fieldName, object value)
        {
            // Unlike GetField<T>, there is no fallback here: a field missing from the runtime type
            // makes GetField return null, and calling SetValue on it throws.
            instance.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(instance, value);
        }

        public static T GetField<T>(string name, object instance)
        {
            FieldInfo fi = instance.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi != null)
            {
                // A missing field gives default(T), which is null, or Guid.Empty for Guid. A field
                // of a different type makes this cast throw InvalidCastException.
                return (T)fi.GetValue(instance);
            }
            return default(T);
        }

        public T GetField<T>(string name)
        {
            return GetField<T>(name, _action);
        }

        public IParameter6 GetDeviceParameter(long parameterId)
        {
            IDeviceObject curDeviceObj = DeviceObject;
            if (curDeviceObj != null)
            {
                // The parameter is looked up on the device, keyed by the device's own
                // identification type.
                return ParameterHelper.GetParameter(parameterId, curDeviceObj, curDeviceObj.DeviceIdentification.Type);
            }
            return null;
        }

        public void RemoveFromList(ArrayList list)
        {
            list.Remove(_action);
        }

        /// <summary>
        /// The action is removed first, so newPosition counts in the shortened list. In
        /// [a,b,c,d,e], moving b to 3 gives [a,c,d,b,e], and moving it to 5 throws.
        /// </summary>
        public void ReinsertAt(ArrayList list, int newPosition)
        {
            RemoveFromList(list);
            list.Insert(newPosition, _action);
        }
    }
}
