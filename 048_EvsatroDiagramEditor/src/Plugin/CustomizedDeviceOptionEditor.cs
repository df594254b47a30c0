/*
 * Stands in for the platform's device editor option page: name, description, icons, option root
 * and saving are all forwarded to the original editor, which is created lazily through the
 * component manager from its editor guid. The constructor subscribes to
 * MasterToolOEMCustomization.AllowOptionEditor and cancels that event when the sender equals the
 * original editor's guid. The only change in behaviour is in CreateControl, which builds the
 * original control and hides one of its private checkboxes unless it is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Options;
using CodeBase.Guids;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("b9207780-c365-4bdc-8b36-39ef7702f95d")]
    public class CustomizedDeviceOptionEditor : IOptionEditor
    {
        /// <summary>
        /// Static and lazy, so one original editor is created on the first member access and then
        /// shared by every instance.
        /// </summary>
        private static Lazy<IOptionEditor> _originalEditor = new Lazy<IOptionEditor>(() => ComponentManager.Singleton.CreateInstance<IOptionEditor>(EditorGuids.DeviceEditorOptionEditorGuid));

        public CustomizedDeviceOptionEditor()
        {
            MasterToolOEMCustomization.AllowOptionEditor += (sender, args) =>
            {
                var guid = EditorGuids.DeviceEditorOptionEditorGuid;
                // Guid.Equals(object) is true only when the sender is a boxed Guid with the same
                // value.
                if (guid.Equals(sender))
                {
                    args.Cancel = true;
                }
            };
        }

        public string Description
        {
            get
            {
                return _originalEditor.Value.Description;
            }
        }

        public Icon LargeIcon
        {
            get
            {
                return _originalEditor.Value.LargeIcon;
            }
        }

        public string Name
        {
            get
            {
                return _originalEditor.Value.Name;
            }
        }

        public OptionRoot OptionRoot
        {
            get
            {
                return _originalEditor.Value.OptionRoot;
            }
        }

        public Icon SmallIcon
        {
            get
            {
                return _originalEditor.Value.SmallIcon;
            }
        }

        public Control CreateControl()
        {
            var originalcontrol = _originalEditor.Value.CreateControl();
            // Reads the private instance field "_showGenericConfig" from the control's runtime
            // type by reflection, so this depends on that field's name and on it holding a
            // CheckBox.
            var checkbox = originalcontrol.GetType().GetField("_showGenericConfig", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(originalcontrol) as CheckBox;
            // Only an unchecked box is hidden; a checked one stays visible.
            if (!checkbox.Checked)
            {
                checkbox.Visible = false;
            }

            return originalcontrol;
        }

        public bool Save(Control control, ref string message, ref Control failedControl)
        {
            return _originalEditor.Value.Save(control, ref message, ref failedControl);
        }
    }
}
