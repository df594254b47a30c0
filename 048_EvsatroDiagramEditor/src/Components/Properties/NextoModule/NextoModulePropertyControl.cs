using System;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Components.Properties.NextoModule
{
    /// <summary>
    /// The page of a Nexto module's properties: the module's description, read from the description
    /// parameter of its description connector and written back to it on save.
    /// </summary>
    internal class NextoModulePropertyControl : UserControl
    {
        private readonly Label descriptionLabel = new Label();
        private readonly TextBox descriptionTextBox = new TextBox();
        private IEditor editor = default!;

        public NextoModulePropertyControl()
        {
            descriptionLabel.AutoSize = true;
            descriptionLabel.Location = new System.Drawing.Point(8, 12);
            descriptionLabel.Text = StringsLocal.NextoModulePropertyControl_Description;
            descriptionTextBox.Name = "descriptionTextBox";
            descriptionTextBox.Location = new System.Drawing.Point(8, 32);
            descriptionTextBox.Width = 300;
            descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(descriptionLabel);
            Controls.Add(descriptionTextBox);
        }

        /// <summary>
        /// Shows the description of the module the editor reads.
        /// </summary>
        public void Reload(IEditor editor)
        {
            this.editor = editor;
            descriptionTextBox.Text = NextoModuleHelper.GetDescription(
                NextoModuleHelper.GetDescriptionParameter((IDeviceObject)editor.GetObjectToRead().Object)) ?? String.Empty;
        }

        /// <summary>
        /// Writes a changed description into the module the editor modifies; an unchanged one leaves
        /// the module untouched.
        /// </summary>
        public void Save(Boolean bCommit)
        {
            var description = NextoModuleHelper.GetDescription(
                NextoModuleHelper.GetDescriptionParameter((IDeviceObject)editor.GetObjectToRead().Object)) ?? String.Empty;
            if (description == descriptionTextBox.Text)
                return;

            NextoModuleHelper.SetDescription(
                NextoModuleHelper.GetDescriptionParameter((IDeviceObject)editor.GetObjectToModify().Object),
                descriptionTextBox.Text);
        }
    }
}
