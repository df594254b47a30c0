/*
 * Shows a borderless 48 by 48 window centred on screen whose picture steps through eight icons,
 * one every 125 ms, starting over after the last. The Windows Forms timer ticks on the UI thread,
 * so the animation advances only while that thread processes messages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.VisualStylesEditor.Properties;

namespace PELTELOR.VisualStylesEditor
{
    /// <summary>
    /// Shown while the component manager starts: cycles through the eight "please wait" icons.
    /// </summary>
    internal class PleaseWaitForm : Form
    {
        private readonly Icon[] _icons = { Resources.PleaseWait0, Resources.PleaseWait1, Resources.PleaseWait2, Resources.PleaseWait3, Resources.PleaseWait4, Resources.PleaseWait5, Resources.PleaseWait6, Resources.PleaseWait7 };
        private readonly PictureBox _picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.CenterImage };
        private readonly Timer _timer = new Timer { Interval = 125 };
        private int _nFrame;

        public PleaseWaitForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(48, 48);
            Controls.Add(_picture);
            _picture.Image = _icons[0].ToBitmap();
            // The index wraps with modulo: after 7 comes 0.
            _timer.Tick += (s, e) => _picture.Image = _icons[_nFrame = (_nFrame + 1) % _icons.Length].ToBitmap();
            _timer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer belongs to no components container, so the form disposes it itself.
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
