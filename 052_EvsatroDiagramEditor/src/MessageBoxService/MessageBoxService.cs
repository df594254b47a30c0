/*
 * Four public entry points differ only in the icon they pass to one private builder. In no-UI mode
 * the builder logs and returns; otherwise it lays out icon, text and buttons in a two-column grid
 * and shows it modally, and the button clicks record the answer in a local it returns.
 */
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using Evsatro.Devices;

namespace Evsatro.DiagramEditor.MessageBoxService
{
    /// <summary>
    /// Shows the message in a dialog with one button for each text given, over the frame; the answer is
    /// the text of the button pressed, null when the dialog is closed without one. Without a user
    /// interface the message goes to the message list and no button is pressed.
    /// </summary>
    [TypeGuid("{7C0B5E2A-3F14-4D6B-9A81-2E5C7D90B1F3}")]
    public class MessageBoxService : IMessageBoxService
    {
        public string ShowMessage(string message, params string[] buttons) => Show(message, SystemIcons.Information, buttons);

        public string ShowWarning(string message, params string[] buttons) => Show(message, SystemIcons.Warning, buttons);

        public string ShowError(string message, params string[] buttons) => Show(message, SystemIcons.Error, buttons);

        public string ShowQuestion(string message, params string[] buttons) => Show(message, SystemIcons.Question, buttons);

        private static string Show(string message, Icon icon, string[] buttons)
        {
            // Every kind of message, warning and error alike, is logged as Information here, and
            // the buttons are ignored.
            if (CoDeSysDeviceHelper.IsNoUI)
            {
                SystemInstances.Engine.MessageService.Information(message);
                return null;
            }

            // AutoSize with GrowAndShrink fits the form to its content; the using disposes the
            // form once ShowDialog returns.
            using (var form = new Form { Text = Application.ProductName, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false,
                       StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, ShowInTaskbar = false })
            {
                var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
                layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
                // A maximum width of 400 with height 0 wraps long messages while the height grows
                // freely.
                layout.Controls.Add(new Label { Text = message, AutoSize = true, MaximumSize = new Size(400, 0) }, 1, 0);
                // RightToLeft puts the first text given at the right edge: "Yes", "No" shows as
                // No, Yes.
                var buttonPanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
                string answer = null;
                foreach (string text in buttons)
                {
                    var button = new Button { Text = text, AutoSize = true };
                    // Each foreach iteration has its own text variable, so each button reports its
                    // own text.
                    button.Click += (sender, e) => { answer = text; form.Close(); };
                    buttonPanel.Controls.Add(button);
                }
                layout.Controls.Add(buttonPanel, 0, 1);
                // Spanning both columns places the buttons under the icon and message.
                layout.SetColumnSpan(buttonPanel, 2);
                form.Controls.Add(layout);
                form.ShowDialog(SystemInstances.FrameForm);
                return answer;
            }
        }
    }
}
