using System.Windows.Forms;

namespace CodeBase.Grid
{
    /// <summary>
    /// A text column whose cells hold a list, one entry per line.
    /// </summary>
    public class DataGridViewMultilineTextBoxColumn : DataGridViewColumn
    {
        public DataGridViewMultilineTextBoxColumn()
            : base(new DataGridViewMultilineTextBoxCell())
        {
            DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        }

        /// <summary>
        /// Gets or sets the number of lines a cell may hold; 0 for no limit.
        /// </summary>
        public int MaxLines { get; set; }
    }

    /// <summary>
    /// A cell of a <see cref="DataGridViewMultilineTextBoxColumn"/>: its editor takes line breaks.
    /// </summary>
    public class DataGridViewMultilineTextBoxCell : DataGridViewTextBoxCell
    {
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            var textBox = (TextBox)DataGridView.EditingControl;
            textBox.Multiline = true;
            textBox.AcceptsReturn = true;
        }
    }

    /// <summary>
    /// A one-line text column for the name of an IEC variable.
    /// </summary>
    public class DataGridViewSingleLineMappingVariableColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewSingleLineMappingVariableColumn()
        {
            DefaultCellStyle.WrapMode = DataGridViewTriState.False;
        }
    }
}
