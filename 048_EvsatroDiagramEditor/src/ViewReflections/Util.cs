/*
 * Reflection and control-tree helpers for Windows Forms views. Three search methods each build a
 * predicate and pass it to one recursive depth-first search. A field reader returns the value of a
 * named instance field, and an event helper clears the handlers a control stores under a key.
 */
using System;
using System.Reflection;
using _3S.ElreVia.DeviceEditor;
using System.ComponentModel;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.ViewReflections
{
    static class Util
    {
        public static Control FindControlByType(Control parentControl, String typeName)
        {
            // Compares only the short type name, so types with the same name in different
            // namespaces both match.
            return FindControl(parentControl, (control) => { return control.GetType().Name == typeName; });
        }

        public static Control FindControlByName(Control parentControl, String controlName)
        {
            return FindControl(parentControl, (control) => { return control.Name == controlName; });
        }

        public static Control FindControlByPageIdentifier(Control parentControl, String pageIdentifier)
        {
            return FindControl(parentControl, (control) => { return control is IEditorPageAppearance && (control as IEditorPageAppearance).PageIdentifier == pageIdentifier; });
        }
        public static Control FindControl(Control parentControl, Predicate<Control> match)
        {
            // Visits descendants depth-first and tests each child before its own children. The
            // first match wins, the parent itself is never tested, and null comes back when
            // nothing matches.
            foreach (Control control in parentControl.Controls)
            {
                if (match(control))
                    return control;

                Control matchControl = FindControl(control, match);
                if (matchControl != null)
                    return matchControl;
            }

            return null;
        }

        public static object FindFieldByFieldName(object container, String fieldName)
        {
            // Looks only at fields reachable on the runtime type, so private fields declared in a
            // base class are not found; a missing field yields null.
            FieldInfo fieldInfo = container.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (fieldInfo != null)
                return fieldInfo.GetValue(container);
            else
                return null;
        }

        public static T FindFieldByFieldName<T>(object container, String fieldName)
        {
            // When the field is missing and T is a value type, unboxing the null result throws.
            return (T)FindFieldByFieldName(container, fieldName);
        }

        public static void RemoveEventHandlerByMethodName(Object component, String eventName)
        {
            // The name must be the static key field on Control that keys the event in its handler
            // list, not the event name itself; if no such field exists the call does nothing.
            FieldInfo eventCallerKeyFieldInfo = typeof(System.Windows.Forms.Control).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic);
            if (eventCallerKeyFieldInfo != null)
            {
                var eventCallerKey = eventCallerKeyFieldInfo.GetValue(component);

                PropertyInfo eventsInfo = component.GetType().GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance);
                EventHandlerList eventHandlerList = (EventHandlerList)eventsInfo.GetValue(component, null);

                // Removes the whole delegate stored under the key, so every handler for that event
                // goes at once.
                eventHandlerList.RemoveHandler(eventCallerKey, eventHandlerList[eventCallerKey]);
            }
        }
    }
}
