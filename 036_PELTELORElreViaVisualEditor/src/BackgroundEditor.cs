using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its caller (the editor's background position, VisualEditor.OpenBackgroundEditor): the dialog
    /// that edits a visualization's background, a colour on one page and an image (its id in the image pool) on
    /// the other. It starts from the background's settings and gives the edited values back after OK; the
    /// gradient and the named colour are handed through as they were.
    /// </summary>
    internal class BackgroundEditor : Form
    {
        private readonly TabControl _tabs = new TabControl();
        private readonly TabPage _colorPage = new TabPage("Color");
        private readonly TabPage _imagePage = new TabPage("Image");
        private readonly CheckBox _useColor = new CheckBox();
        private readonly Button _color = new Button();
        private readonly CheckBox _useBitmap = new CheckBox();
        private readonly TextBox _bitmapId = new TextBox();

        public BackgroundEditor()
        {
            Text = "Background";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 170);

            _useColor.Text = "Use background color";
            _useColor.SetBounds(10, 10, 280, 24);
            _color.SetBounds(10, 40, 120, 24);
            _color.Click += OnColorClick;
            _colorPage.Controls.Add(_useColor);
            _colorPage.Controls.Add(_color);

            _useBitmap.Text = "Use background image";
            _useBitmap.SetBounds(10, 10, 280, 24);
            _bitmapId.SetBounds(10, 40, 280, 24);
            _imagePage.Controls.Add(_useBitmap);
            _imagePage.Controls.Add(_bitmapId);

            _tabs.SetBounds(5, 5, 310, 120);
            _tabs.TabPages.Add(_colorPage);
            _tabs.TabPages.Add(_imagePage);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(150, 135, 75, 25);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(235, 135, 75, 25);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(_tabs);
            Controls.Add(ok);
            Controls.Add(cancel);
        }

        /// <summary>Takes over the background's settings (the visualization's, given by project and object).</summary>
        public void Initialize(IWin32Window owner, int nProjectHandle, Guid objectGuid, IBackgroundSettings settings)
        {
            _useColor.Checked = settings.UseBackgroundColor;
            _color.BackColor = Color.FromArgb(settings.BackgroundColor);
            _useBitmap.Checked = settings.UseBackgroundBitmap;
            _bitmapId.Text = settings.BackgroundBitmapId ?? string.Empty;
            IBackgroundSettings2 settings2 = settings as IBackgroundSettings2;
            if (settings2 != null)
            {
                BackgroundNamedColor = settings2.NamedBackgroundColor;
                UseBackgroundGradient = settings2.UseBackgroundGradient;
                BackgroundGradient = settings2.BackgroundGradient;
            }
        }

        public void SelectColorPicker()
        {
            _tabs.SelectedTab = _colorPage;
        }

        public void SelectImageEditorControl()
        {
            _tabs.SelectedTab = _imagePage;
        }

        public bool UseBackgroundColor
        {
            get { return _useColor.Checked; }
        }

        public int BackgroundColor
        {
            get { return _color.BackColor.ToArgb(); }
        }

        public object BackgroundNamedColor { get; private set; }

        public bool UseBackgroundBitmap
        {
            get { return _useBitmap.Checked; }
        }

        public string BackgroundBitmapId
        {
            get { return _bitmapId.Text; }
        }

        public bool UseBackgroundGradient { get; private set; }

        public object BackgroundGradient { get; private set; }

        private void OnColorClick(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog { Color = _color.BackColor, FullOpen = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _color.BackColor = dialog.Color;
                    // A colour picked here is a plain colour, no longer the named one of the style.
                    BackgroundNamedColor = null;
                    _useColor.Checked = true;
                }
            }
        }
    }
}
