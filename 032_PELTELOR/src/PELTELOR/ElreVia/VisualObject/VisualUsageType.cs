namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// What a visualization is used as (its properties page: visualization, dialog or numeric keypad).
    /// Visu and Visualization name the same plain use.
    /// </summary>
    public enum VisualUsageType
    {
        Visu = 0,
        Visualization = Visu,
        Dialog = 1,
        NumKeyPad = 2,
        DialogBackground = 3,
        Form = 4,
        /// <summary>Shown only inside other visualizations (frames); registered without the dialog manager.</summary>
        Embedded = 5,
        /// <summary>A message box, registered with the dialog manager as a dialog is.</summary>
        Message = 6,
        /// <summary>The dialog use under the name the generated dialog code compares with.</summary>
        LVUSAGE_Dialog = Dialog,
        /// <summary>The plain visualization under the name the code generation compares with.</summary>
        Normal = Visu,
        /// <summary>The dialog use under the name the manager's dialog checks compare with.</summary>
        dialog = Dialog,
        /// <summary>The user management's dialogs (login, change password, user management): dialogs too.</summary>
        userdialog = Dialog,
        /// <summary>The plain visualization as the collector tells it from the dialogs (used as an element, not a dialog).</summary>
        VisuElement = Visu
    }
}
