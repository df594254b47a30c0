// Stand-in for the IP address text box control library: a text box holding a dotted IPv4 address.
using System;
using System.Linq;
using System.Windows.Forms;

namespace iptb
{
    public class IPTextBox : TextBox
    {
        private readonly ToolTip toolTip = new ToolTip();
        private string toolTipText = string.Empty;

        /// <summary>Gets or sets the text of the box's tool tip.</summary>
        public string ToolTipText
        {
            get { return toolTipText; }
            set { toolTipText = value ?? string.Empty; toolTip.SetToolTip(this, toolTipText); }
        }

        /// <summary>Gets or sets the address as its four bytes.</summary>
        public byte[] IpByteArray
        {
            get
            {
                string[] octets = Text.Split('.');
                byte[] bytes = new byte[4];
                for (int i = 0; i < 4 && i < octets.Length; i++)
                {
                    byte.TryParse(octets[i], out bytes[i]);
                }
                return bytes;
            }
            set { Text = string.Join(".", (value ?? new byte[4]).Select(b => b.ToString())); }
        }

        /// <summary>Returns the address with its last octet replaced by the given one.</summary>
        public string ReplaceLastOctec(string octet)
        {
            int last = Text.LastIndexOf('.');
            return last < 0 ? Text : Text.Substring(0, last + 1) + octet;
        }

        /// <summary>Raised when the address text changes.</summary>
        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, e);
        }
    }
}
