/*
 * Wraps one undoable action from the object manager and reads its private fields by reflection to
 * find the object it adds or removes. The runtime type's full name decides which fields are read:
 * an add action holds the object directly, while the remove actions keep it in the first element
 * of an _entries array. Any other action type yields null or Guid.Empty. Static helpers scan an
 * ArrayList of actions for the first task, and move or remove an action within such a list.
 */
using System;
using System.Collections;
using System.Reflection;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.TaskConfig;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;

// ReSharper disable once CheckNamespace
namespace Evsatro.DiagramEditor
{
    // This class takes advantages of _3S.CoDeSys.ObjectManager.AddObjectAction, _3S.CoDeSys.ObjectManager.RemoveSVNodeAction and _3S.CoDeSys.ObjectManager.RemoveObjectAction
    // by using reflection to find internal information and proceed with device behaviorial handling and project sustainability
    internal class UndoableActionHelper
    {
        /// <summary>
        /// The wrapped action whose private fields the properties read.
        /// </summary>
        private IUndoableAction _action;
        /// <summary>
        /// Captured once and matched exactly against the type names in the switches, so a renamed
        /// action type falls through to the default result.
        /// </summary>
        private string _typeName;
        public UndoableActionHelper(IUndoableAction action)
        {
            _action = action;
            _typeName = action.GetType().FullName;
        }
        public string TypeName => _typeName;
        /// <summary>
        /// Only the first entry of a remove action is examined, so a remove covering several
        /// objects reports just the first one.
        /// </summary>
        public IObject Object
        {
            get
            {
                switch (_typeName)
                {
                    case "_3S.CoDeSys.ObjectManager.AddObjectAction":
                        IObject addObjectAction = GetField<IObject>("_obj");
                        return addObjectAction;
                    case "_3S.CoDeSys.ObjectManager.RemoveSVNodeAction":
                    case "_3S.CoDeSys.ObjectManager.RemoveObjectAction":
                        // If _entries is missing, GetField returns null and the ArrayList
                        // constructor throws; if the array is empty, list[0] throws.
                        ArrayList list = new ArrayList(GetField<Array>("_entries"));
                        var pObject = GetField<IObject>("_object", list[0]);
                        return pObject;
                    default:
                        return null;
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as Object but reads "_stName"; other action types give null.
        /// </summary>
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
                    default:
                        return null;
                }
            }
        }
        /// <summary>
        /// Reads "_objectGuid" the same way; unmatched action types give Guid.Empty, not null.
        /// </summary>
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
                    default:
                        return Guid.Empty;
                }
            }
        }
        /// <summary>
        /// Both casts give null when Object is null or does not implement the interface, which
        /// FindFirstTask relies on to skip non-task actions.
        /// </summary>
        public IDeviceObject DeviceObject => Object as IDeviceObject;
        public ITaskObject TaskObject => Object as ITaskObject;

        #region static utility methods

        /// <summary>
        /// Find first task in the list above the start position.
        /// </summary>
        public static UndoableActionHelper FindFirstTask(ArrayList list, int startPosition)
        {
            return FindFirstTask(list, startPosition, null);
        }

        /// <summary>
        /// Find first task in the list above the start position with the given task name.
        /// </summary>
        public static UndoableActionHelper FindFirstTask(ArrayList list, int startPosition, string taskName)
        {
            for (int i = startPosition; i < list.Count; i++)
            {
                var action = list[i] as IUndoableAction;
                UndoableActionHelper helper = new UndoableActionHelper(action);
                if (helper.TaskObject != null)
                {
                    if (String.IsNullOrEmpty(taskName) || helper.ObjectName.Equals(taskName, StringComparison.Ordinal))
                    {
                        return helper;
                    }
                }
            }
            return null;
        }

        public static void SetFieldValue(object instance, string fieldName, object value)
        {
            // Only instance fields declared on the runtime type are found, not private fields
            // inherited from base classes; if the name is absent, field is null and SetValue
            // throws.
            var field = instance.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
            field.SetValue(instance, value);
        }

        /// <summary>
        /// Get field value from given object instance using reflection.
        /// </summary>
        public static T GetField<T>(string name, object instance)
        {
            // A missing field gives default(T). A value of the wrong type throws on the cast, and
            // a boxed value type must match T exactly.
            var field = instance.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            return field != null ? (T)field.GetValue(instance) : default(T);
        }

        /// <summary>
        /// Get field value from this action instance using reflection.
        /// </summary>
        public T GetField<T>(string name)
        {
            return GetField<T>(name, _action);
        }

        /// <summary>
        /// Returns null when the action does not wrap a device; otherwise it looks up the parameter
        /// by id using the device's identification type.
        /// </summary>
        public IParameter6 GetDeviceParameter(long parameterId)
        {
            IDeviceObject device = DeviceObject;
            return device == null ? null : ParameterHelper.GetParameter(parameterId, device, device.DeviceIdentification.Type);
        }

        /// <summary>
        /// Remove the action helper from the given list.
        /// </summary>
        public void RemoveFromList(ArrayList list)
        {
            // ArrayList.Remove drops the first entry equal to the action and does nothing if the
            // action is absent.
            list.Remove(_action);
        }

        /// <summary>
        /// Reinsert the action helper at the new position to the given list.
        /// </summary>
        public void ReinsertAt(ArrayList list, int newPosition)
        {
            // Because the removal comes first, newPosition counts against the shortened list:
            // moving index 1 of four items to 3 leaves three items, and the insert puts the action
            // last at index 3. A position above that count throws.
            RemoveFromList(list);
            list.Insert(newPosition, _action);
        }

        #endregion
    }
}
