namespace PELTELOR.ElreVia.VisualEditor
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The dialog for a zoom factor of the user's choice (written from its caller, the editor's zoom menu entry "...",
    /// which shows it with the current factor and takes the factor given when it is closed with OK).
    /// </summary>
    internal class ZoomDialog : Form
    {
        private readonly NumericUpDown _nudPercent = new NumericUpDown();

        public ZoomDialog()
        {
            Text = "Zoom";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(220, 80);

            Label label = new Label();
            label.Text = "%";
            label.AutoSize = true;
            label.Location = new Point(132, 16);

            // The editor's menu offers 25% to 400%; the dialog allows from 1% to 1000%.
            _nudPercent.Minimum = 1;
            _nudPercent.Maximum = 1000;
            _nudPercent.Location = new Point(12, 12);
            _nudPercent.Width = 116;

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(12, 46);

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.Location = new Point(96, 46);

            Controls.Add(_nudPercent);
            Controls.Add(label);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The zoom factor (1.0 is 100%).</summary>
        public float ZoomFactor
        {
            get { return (float)_nudPercent.Value / 100f; }
            set { _nudPercent.Value = Math.Max(_nudPercent.Minimum, Math.Min(_nudPercent.Maximum, (decimal)Math.Round(value * 100f))); }
        }
    }
}
