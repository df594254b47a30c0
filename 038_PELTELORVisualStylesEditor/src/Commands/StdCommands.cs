/*
 * Edit commands decide their enabled state and run in one of two ways. When focus sits inside a
 * text box or combo box, they act on that control directly through a window message. Otherwise
 * they forward to the form's StyleControlAndModel with a command GUID. StdCommand supplies the
 * model path and takes the GUID from the class's TypeGuid attribute,
 * AutomationPlatformStdCommandEquivalent replaces that GUID with one of its own, and
 * StdCommandWithStdControlSpecialHandling puts the focused-control check in front of both Enabled
 * and Execute. EditUndoCommand combines these for undo, with Ctrl+Z, an icon and a place in the
 * edit group.
 */
using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.SystemEnvironment;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.PInvoke;
using PELTELOR.VisualStylesEditor.Properties;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.VisualStylesEditor.Commands
{
    public abstract class StdCommand
    {
        /// <summary>
        /// Returns false when no StyleControlAndModel is present; otherwise the model decides by
        /// the command's GUID.
        /// </summary>
        public virtual bool Enabled(MainForm form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }
            if (form.StyleControlAndModel == null)
            {
                return false;
            }
            return form.StyleControlAndModel.CanExecuteStandardCommand(this.CommandTypeGuid);
        }

        public virtual void Execute(MainForm form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }
            // Checked only in debug builds; Execute expects to run only after Enabled returned
            // true, and that requires a non-null model.
            System.Diagnostics.Debug.Assert(form.StyleControlAndModel != null, "form.StyleControlAndModel != null");
            form.StyleControlAndModel.ExecuteStandardCommand(CommandTypeGuid);
        }

        /// <summary>
        /// AutomationPlatformStdCommandEquivalent overrides this, so for EditUndoCommand the GUID
        /// in its own TypeGuid attribute is not the one the model receives.
        /// </summary>
        protected virtual Guid CommandTypeGuid
        {
            get
            {
                return TypeGuidAttribute.FromObject(this).Guid;
            }
        }
    }

    /// <summary>
    /// Lets a command address the model with the GUID of an existing standard command instead of
    /// the GUID from its TypeGuid attribute.
    /// </summary>
    public abstract class AutomationPlatformStdCommandEquivalent : StdCommand
    {
        protected abstract Guid EquivalentStdCommandGuid
        {
            get;
        }

        protected override Guid CommandTypeGuid
        {
            get
            {
                return EquivalentStdCommandGuid;
            }
        }
    }

    public abstract class StdCommandWithStdControlSpecialHandling : AutomationPlatformStdCommandEquivalent
    {
        /// <summary>
        /// The message sent to the focused control instead of calling the model, for example
        /// WM_UNDO for EditUndoCommand.
        /// </summary>
        protected abstract Msgs SpecialControlMsg
        {
            get;
        }

        protected abstract bool EnabledOnSpecialControl(Control special);

        /// <summary>
        /// The focused control wins: if focus is inside a text box or combo box, the model is not
        /// asked at all, even if it could execute the command.
        /// </summary>
        public override bool Enabled(MainForm form)
        {
            Control special = GetSpecialControlIfFocused();
            if (special != null)
            {
                return this.EnabledOnSpecialControl(special);
            }
            return base.Enabled(form);
        }

        public override void Execute(MainForm form)
        {
            Control special = GetSpecialControlIfFocused();
            if (special != null)
            {
                ExecuteOnSpecialControl(special);
            }
            else
            {
                base.Execute(form);
            }
        }

        private void ExecuteOnSpecialControl(Control special)
        {
            System.Diagnostics.Debug.Assert(special != null, "special != null");
            IntPtr hFocus = special.Handle;
            // Sends the message with zero wParam and lParam, so the control carries out the edit
            // operation itself, such as undoing its last text change.
            PELTELOR.ElreVia.PInvoke.User32.SendMessage(hFocus, (int)SpecialControlMsg, 0, 0);
        }

        /// <summary>
        /// Walks from the window holding keyboard focus up through the parent controls and returns
        /// the first TextBoxBase or ComboBox, or null if there is none. Control.FromChildHandle
        /// also maps the handle of a native child, such as a combo box's inner edit box, to the
        /// control that owns it. Example: focus in a TextBox inside a Panel returns that TextBox,
        /// while focus on a button climbs to the form, whose Parent is null, and returns null.
        /// </summary>
        private Control GetSpecialControlIfFocused()
        {
            IntPtr hParent = User32.GetFocus();
            Control ctrlParent = hParent == IntPtr.Zero ? null : Control.FromChildHandle(hParent);
            while (ctrlParent != null)
            {
                TextBoxBase textBox = ctrlParent as TextBoxBase;
                if (textBox != null)
                {
                    return textBox;
                }
                if (ctrlParent is ComboBox)
                {
                    return ctrlParent as ComboBox;
                }
                ctrlParent = ctrlParent.Parent;
            }
            return null;
        }
    }

    public class CommandShortcut : ICommandShortcut
    {
        Shortcut _shortcut;

        public CommandShortcut(Shortcut shortcut)
        {
            _shortcut = shortcut;
        }

        public Shortcut Shortcut
        {
            get
            {
                return _shortcut;
            }
        }
    }

    public static class IconHelper
    {
        /// <summary>
        /// Each call loads the icon anew and prefixes the resource namespace, so "EditUndo.ico"
        /// becomes "PELTELOR.VisualStylesEditor.Resources.EditUndo.ico".
        /// </summary>
        public static System.Drawing.Icon GetIcon(string stLocalName)
        {
            System.Diagnostics.Debug.Assert(stLocalName != null, "stLocalName != null");
            return SystemInstances.Engine.ResourceManager.GetIcon(typeof(PELTELOR.VisualStylesEditor.Properties.Resources), "PELTELOR.VisualStylesEditor.Resources." + stLocalName);
        }
    }

    [TypeGuid("{9CCAC924-B1E0-43ca-8553-3E2E6BD38B8D}")]
    public class EditUndoCommand : StdCommandWithStdControlSpecialHandling, ICommand
    {
        #region ICommand-Implementierung
        /// <summary>
        /// Gibt den Namen des Commands zurück
        /// </summary>
        public string Name
        {
            get { return Resources.EditUndo_Name; }
        }
        /// <summary>
        /// Gibt den Tooltip des Commands zurück
        /// </summary>
        public string Tooltip
        {
            get { return Resources.EditUndo_Tooltip; }
        }
        /// <summary>
        /// Gibt ein Icon des Commands zurück
        /// </summary>
        public System.Drawing.Icon OptionalIcon
        {
            get { return IconHelper.GetIcon("EditUndo.ico"); }
        }

        /// <summary>
        /// Each read returns a new shortcut object.
        /// </summary>
        public ICommandShortcut OptionalShortcut
        {
            get
            {
                return new CommandShortcut(Shortcut.CtrlZ);
            }
        }

        /// <summary>
        /// Gibt die Gruppe des Commands zurück
        /// </summary>
        public ICommandGroup Group
        {
            get { return EditCommandGroup.Singleton; }
        }

        /// <summary>
        /// ToolBarHelper compares this with the previous button's ordinal; a jump of more than
        /// 20000 starts a new toolbar group.
        /// </summary>
        public int Ordinal
        {
            get { return 100; }
        }
        #endregion

        #region overrides

        protected override Guid EquivalentStdCommandGuid
        {
            get { return new Guid("{9ECCAF22-3293-4165-943E-88C2C40B4A58}"); }
        }

        protected override Msgs SpecialControlMsg
        {
            get
            {
                return Msgs.WM_UNDO;
            }
        }

        /// <summary>
        /// A focused ComboBox also counts as the special control, but it is not a TextBoxBase, so
        /// undo is disabled there and the model is not consulted.
        /// </summary>
        protected override bool EnabledOnSpecialControl(Control special)
        {
            TextBoxBase textBox = special as TextBoxBase;
            return textBox != null && textBox.CanUndo;
        }
        #endregion
    }
}
