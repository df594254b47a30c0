// Stand-in for the time-zone text box control library: the text box and the callback it reports input errors through.
using System;
using System.Windows.Forms;

namespace tztb
{
    public class TZTextBox : TextBox
    {
        /// <summary>Gets the callback that shows an input error.</summary>
        public static Action<string> ErrorCallback { get; private set; }

        public static void SetCallbacksForTztb(Action<string> showError)
        {
            ErrorCallback = showError;
        }

        private readonly ToolTip toolTip = new ToolTip();
        private string toolTipText = string.Empty;

        /// <summary>Gets or sets the text of the box's tool tip.</summary>
        public string ToolTipText
        {
            get { return toolTipText; }
            set { toolTipText = value ?? string.Empty; toolTip.SetToolTip(this, toolTipText); }
        }

        /// <summary>Gets or sets the "hh:mm" text as its hours and minutes.</summary>
        public string[] TZStringArray
        {
            get
            {
                string[] parts = Text.Split(':');
                return new[] { parts[0], parts.Length > 1 ? parts[1] : "00" };
            }
            set { Text = string.Join(":", value ?? new[] { "00", "00" }); }
        }

        /// <summary>Raised when the time-zone text changes.</summary>
        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, e);
        }
    }
}
