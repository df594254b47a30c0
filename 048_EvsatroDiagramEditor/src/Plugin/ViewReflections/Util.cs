/*
 * Helpers that search a Windows Forms control tree and reach into objects by reflection. The
 * search walks a parent's descendants depth first and returns the first control the predicate
 * accepts, or null. The three named finders differ only in the predicate they pass to it. The
 * other two helpers read an instance field by name, public or not, and clear the handlers stored
 * under an event key that a static non-public field of Control holds.
 */
namespace Evsatro.DiagramEditor.Plugin.ViewReflections
{
  using System;
  using System.ComponentModel;
  using System.Reflection;
  using System.Windows.Forms;
  using _3S.ElreVia.DeviceEditor;

  internal static class Util
  {
    public static Control FindControlByType(Control parentControl, string typeName)
    {
      return FindControl(parentControl, (control) => control.GetType().Name == typeName);
    }

    public static Control FindControlByName(Control parentControl, string controlName)
    {
      return FindControl(parentControl, (control) => control.Name == controlName);
    }

    public static Control FindControlByPageIdentifier(Control parentControl, string pageIdentifier)
    {
      return FindControl(parentControl, (control) => (control is IEditorPageAppearance) && (control as IEditorPageAppearance).PageIdentifier == pageIdentifier);
    }

    /// <summary>
    /// The parent itself is never tested. Each child is tested before its own children, so an
    /// earlier sibling's whole subtree is searched before the next sibling is looked at.
    /// </summary>
    public static Control FindControl(Control parentControl, Predicate<Control> match)
    {
      foreach (Control childControl in parentControl.Controls)
      {
        if (match(childControl))
        {
          return childControl;
        }

        Control control = FindControl(childControl, match);
        if (control != null)
        {
          return control;
        }
      }

      return null;
    }

    public static object FindFieldByFieldName(object container, string fieldName)
    {
      FieldInfo field = container.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
      if (field != null)
      {
        return field.GetValue(container);
      }

      return null;
    }

    public static void RemoveEventHandlerByMethodName(object component, string eventName)
    {
      // eventName names a static non-public field on Control whose value is the key into the
      // component's Events list. Because the field is static, GetValue ignores the instance passed
      // to it.
      FieldInfo propertyInfo = typeof(Control).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic);
      if (propertyInfo != null)
      {
        var eventKey = propertyInfo.GetValue(component);
        var eventHandlerList = (EventHandlerList)component.GetType().GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(component, null);
        // The indexer returns the combined delegate for the key, so removing it drops every
        // handler of that event at once.
        eventHandlerList.RemoveHandler(eventKey, eventHandlerList[eventKey]);
      }
    }
  }
}
