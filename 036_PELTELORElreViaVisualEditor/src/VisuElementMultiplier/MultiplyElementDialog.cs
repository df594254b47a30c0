/*
 * Builds, in code, a fixed-size modal dialog that gathers the settings for multiplying a
 * visualization element over an array. The count, offset and increment fields get fixed ranges.
 * The two start-index fields are bounded by the array's dimensions, so they are made in the
 * constructor once the array information is known. After the dialog closes with OK, the caller
 * reads Result, which turns the current field values into a new MultiplierResult on every read.
 */
using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    /// <summary>
    /// Written from its callers: the multiplier's dialog in its plainest form. The user sets the
    /// grid of copies, their offsets, the start indexes and increments within the array's bounds
    /// (the second dimension only for a two-dimensional array) and the arrangement; OK gives them
    /// as the Result.
    /// </summary>
    internal class MultiplyElementDialog : Form
    {
        /// <summary>
        /// Each copy count runs from 1 to 1000 and starts at 1, so a dialog accepted unchanged
        /// yields one copy in each direction.
        /// </summary>
        private readonly NumericUpDown _countX = Number(1, 1000, 1);
        private readonly NumericUpDown _countY = Number(1, 1000, 1);
        /// <summary>
        /// Offsets may be negative, from -1000 to 1000, and start at 0.
        /// </summary>
        private readonly NumericUpDown _offsetX = Number(-1000, 1000, 0);
        private readonly NumericUpDown _offsetY = Number(-1000, 1000, 0);
        /// <summary>
        /// The start fields cannot be field initializers because their bounds come from the
        /// constructor's argument; the constructor sets both before anything else.
        /// </summary>
        private readonly NumericUpDown _start1;
        private readonly NumericUpDown _increment1 = Number(1, 1000, 1);
        private readonly NumericUpDown _start2;
        private readonly NumericUpDown _increment2 = Number(1, 1000, 1);
        /// <summary>
        /// Each list holds every value of its enum and starts on the first one.
        /// </summary>
        private readonly ComboBox _arrangement = Choice(typeof(EElementArrangement));
        private readonly ComboBox _orientation = Choice(typeof(EElementOrientation));

        internal MultiplyElementDialog(ArrayInformation arrayInfo)
        {
            // For a first dimension of 1 to 10, the field allows 1 to 10 and starts at 1, the
            // lowest valid index.
            _start1 = Number(arrayInfo.Min1stDimension, arrayInfo.Max1stDimension, arrayInfo.Min1stDimension);
            _start2 = Number(arrayInfo.Min2ndDimension, arrayInfo.Max2ndDimension, arrayInfo.Min2ndDimension);
            // For a one-dimensional array the second-dimension fields stay visible but disabled,
            // and Result still reports their initial values: the lower bound and an increment of
            // 1.
            _start2.Enabled = _increment2.Enabled = arrayInfo.Is2Dim;

            Text = Strings.MultiplyCommand_Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Two columns: each Add call puts a label in the first column and its control in the
            // second, so the table fills row by row.
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            Add(table, "Copies in X", _countX);
            Add(table, "Copies in Y", _countY);
            Add(table, "Horizontal offset", _offsetX);
            Add(table, "Vertical offset", _offsetY);
            Add(table, "Start index, 1st dimension", _start1);
            Add(table, "Increment, 1st dimension", _increment1);
            Add(table, "Start index, 2nd dimension", _start2);
            Add(table, "Increment, 2nd dimension", _increment2);
            Add(table, "Arrangement", _arrangement);
            Add(table, "Orientation", _orientation);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            // With right-to-left flow the first control added sits at the right, so Cancel ends up
            // to the right of OK.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons);
            // The button panel spans both columns so it lies under the whole table.
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
            // Enter closes the dialog through OK and Escape through Cancel; each button's
            // DialogResult ends the modal loop.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>What the user chose; valid once the dialog closed with OK.</summary>
        internal MultiplierResult Result
        {
            get
            {
                // The decimal field values are cast to int; the fields show no fractional digits.
                // Each SelectedItem is a boxed value taken from Enum.GetValues, so the enum casts
                // succeed.
                return new MultiplierResult
                {
                    CountElementsX = (int)_countX.Value,
                    CountElementsY = (int)_countY.Value,
                    HorizontalOffset = (int)_offsetX.Value,
                    VerticalOffset = (int)_offsetY.Value,
                    StartIndex1stDim = (int)_start1.Value,
                    Increment1stDim = (int)_increment1.Value,
                    StartIndex2ndDim = (int)_start2.Value,
                    Increment2ndDim = (int)_increment2.Value,
                    ElementArrangement = (EElementArrangement)_arrangement.SelectedItem,
                    ElementOrientation = (EElementOrientation)_orientation.SelectedItem,
                };
            }
        }

        private static NumericUpDown Number(int nMin, int nMax, int nValue)
        {
            // Maximum is raised to nMin when nMax is lower, which collapses the range to the
            // single value nMin. Minimum and Maximum are assigned before Value, so the value is
            // checked against the final range.
            return new NumericUpDown { Minimum = nMin, Maximum = Math.Max(nMin, nMax), Value = nValue };
        }

        private static ComboBox Choice(Type enumType)
        {
            ComboBox box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (object value in Enum.GetValues(enumType))
                box.Items.Add(value);
            box.SelectedIndex = 0;
            return box;
        }

        private static void Add(TableLayoutPanel table, string stLabel, Control control)
        {
            table.Controls.Add(new Label { Text = stLabel, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }
    }
}
