/*
 * Lets a DataGridView edit decimal cells with a NumericUpDown. The template cell carries the
 * bounds, and the grid clones it for new cells. When editing starts, the cell loads its bounds and
 * its clamped value into the editing control. The control formats its value with the current
 * culture and clamps text written back to it. It marks the cell dirty on each change so the grid
 * commits the new value.
 */
using System;
using System.Windows.Forms;

namespace Evsatro.Forms
{
    /// <summary>
    /// A grid column whose cells hold a whole number edited with an up-down box, kept between the
    /// cell's minimum and maximum.
    /// </summary>
    public class DataGridViewNumericUpDownColumn : DataGridViewColumn
    {
        public DataGridViewNumericUpDownColumn()
            : base(new DataGridViewNumericUpDownCell())
        {
        }
    }

    /// <summary>
    /// A grid cell holding a number between its minimum and maximum, edited with an up-down box.
    /// </summary>
    public class DataGridViewNumericUpDownCell : DataGridViewTextBoxCell
    {
        public decimal Minimum { get; set; }

        /// <summary>
        /// Unless set otherwise, a cell runs from 0 to 100 and a new row starts at Minimum.
        /// </summary>
        public decimal Maximum { get; set; } = 100;

        public override Type EditType => typeof(NumericUpDownEditingControl);

        public override Type ValueType => typeof(decimal);

        public override object DefaultNewRowValue => Minimum;

        public override object Clone()
        {
            // The grid makes cells by cloning, and base.Clone does not copy these properties, so
            // without this step every clone would fall back to 0 and 100.
            var cell = (DataGridViewNumericUpDownCell)base.Clone();
            cell.Minimum = Minimum;
            cell.Maximum = Maximum;
            return cell;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // The grid may reuse one editing control across cells, so this cell's bounds are set
            // on every edit, before the value.
            var control = (NumericUpDownEditingControl)DataGridView.EditingControl;
            control.Minimum = Minimum;
            control.Maximum = Maximum;
            // A null value starts at Minimum. A stored 150 with Maximum 100 shows as 100, since
            // NumericUpDown throws on a value outside its range.
            var value = Convert.ToDecimal(GetValue(rowIndex) ?? Minimum, System.Globalization.CultureInfo.InvariantCulture);
            control.Value = Math.Max(Minimum, Math.Min(Maximum, value));
        }
    }

    /// <summary>
    /// The up-down box a <see cref="DataGridViewNumericUpDownCell"/> is edited with.
    /// </summary>
    public class NumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        public DataGridView EditingControlDataGridView { get; set; }

        public object EditingControlFormattedValue
        {
            get => Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
            set
            {
                // Text that does not parse under the current culture is ignored and the value
                // stays. Text that parses is clamped to the bounds.
                if (value is string text && decimal.TryParse(text, out var number))
                {
                    Value = Math.Max(Minimum, Math.Min(Maximum, number));
                }
            }
        }

        public int EditingControlRowIndex { get; set; }

        public bool EditingControlValueChanged { get; set; }

        public Cursor EditingPanelCursor => Cursor;

        public bool RepositionEditingControlOnValueChange => false;

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Cursor keys, Home and End stay with the up-down box; any other key goes to the grid
            // whenever the grid wants it.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                    return true;
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) => EditingControlFormattedValue;

        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            // Flags the change and tells the grid the cell is dirty, so the grid commits the edit
            // when the cell is left.
            EditingControlValueChanged = true;
            EditingControlDataGridView?.NotifyCurrentCellDirty(true);
        }
    }
}
