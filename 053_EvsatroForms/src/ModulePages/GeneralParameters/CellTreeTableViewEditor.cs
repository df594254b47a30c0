/*
 * Supplies in-place editors for tree-table cells that hold generic cell data. BeginEdit builds a
 * drop-down list for fixed-choice cells, or a text box for 32-bit range and real cells, and stores
 * the original cell data in the control's Tag. AcceptEdit later reads that Tag back and builds a
 * fresh cell-data object from what the user entered, so the control it receives must be one that
 * BeginEdit returned. The two shared instances differ only in how AcceptEdit treats a number that
 * fails validation: the silent one trims it, and the prompting one shows an error message.
 */
namespace Evsatro.Forms.ModulePages.GeneralParameters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using _3S.ElreVia.Controls;
    using _3S.ElreVia.Controls.Controls;
    using Evsatro.Utilities;

    public class CellTreeTableViewEditor : ITreeTableViewEditor
    {
        /// <summary>
        /// Shared editor that quietly replaces a rejected number with the result of its cell data's
        /// Trim.
        /// </summary>
        private static ITreeTableViewEditor _silent = new CellTreeTableViewEditor(true);

        /// <summary>
        /// Shared editor that shows an error message box for a rejected number instead of trimming
        /// it.
        /// </summary>
        private static ITreeTableViewEditor _prompt = new CellTreeTableViewEditor(false);

        /// <summary>
        /// Set once in the constructor and read only by AcceptEdit, when Validate rejects the
        /// entered text.
        /// </summary>
        private bool _isSilent;

        public CellTreeTableViewEditor(bool silent)
        {
            _isSilent = silent;
        }

        public static ITreeTableViewEditor Silent
        {
            get { return _silent; }
        }

        public static ITreeTableViewEditor Prompt
        {
            get { return _prompt; }
        }

        /// <summary>
        /// Returns the editing control for the cell at columnIndex, or null for any other cell data
        /// type. Throws when node is null, when the node has no view, or when the cell is not
        /// generic cell data; editComplete is never assigned.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Hungarian notation is unnecessary.")]
        public Control BeginEdit(TreeTableViewNode node, int columnIndex, char immediate, ref bool editComplete)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            TreeTableView hView = node.View;
            if (hView == null)
            {
                throw new ArgumentException("The node is not associated with a view.");
            }

            // columnIndex indexes node.CellValues directly, so it must be a valid column of this
            // node.
            GenericCellTreeTableViewCellData cellData = node.CellValues[columnIndex] as GenericCellTreeTableViewCellData;
            if (cellData == null)
            {
                throw new ArgumentException("The node does not contain GenericCellTreeTableViewCellData.");
            }

            if (cellData.Type == GenericCellDataType.FixedChoice)
            {
                FixedChoiceCellTreeTableViewCellData choice = cellData as FixedChoiceCellTreeTableViewCellData;
                if (choice != null)
                {
                    // The combo box is placed over the value portion of the cell and takes the
                    // view's colours and font, so it matches the cell it covers.
                    ComboBox comboBox = new ComboBox();
                    comboBox.BackColor = hView.BackColor;
                    comboBox.Bounds = node.GetBounds(columnIndex, CellBoundsPortion.Value);
                    // DropDownList forbids free text and Sorted false keeps the items in
                    // choice.Items order, so the SelectedIndex read back in AcceptEdit is the same
                    // index into choice.Items.
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    comboBox.Font = hView.Font;
                    comboBox.ForeColor = hView.ForeColor;
                    comboBox.IntegralHeight = true;
                    comboBox.Sorted = false;

                    foreach (var value in choice.Items)
                    {
                        comboBox.Items.Add(value.ToString());
                    }

                    // An out-of-range selection leaves nothing selected; with three items, a
                    // Selection of -1 or 3 is skipped, while 2 selects the third item.
                    if (choice.Selection >= 0 && choice.Selection < comboBox.Items.Count)
                    {
                        comboBox.SelectedIndex = choice.Selection;
                    }

                    // AcceptEdit relies on this Tag to recover the cell data and its item list.
                    comboBox.Tag = choice;
                    return comboBox;
                }
            }
            else if (cellData.Type == GenericCellDataType.Range32 || cellData.Type == GenericCellDataType.Real)
            {
                GenericCellTreeTableViewCellData data = cellData;
                if (data != null)
                {
                    // Copying the column's alignment keeps the edited text aligned the same way
                    // the cell displayed it.
                    HorizontalAlignment hAlign = hView.Columns[columnIndex].TextAlign;
                    TextBox textBox = new TextBox();
                    textBox.BackColor = hView.BackColor;
                    textBox.BorderStyle = BorderStyle.FixedSingle;
                    textBox.Bounds = node.GetBounds(columnIndex, CellBoundsPortion.Value);
                    textBox.Font = hView.Font;
                    textBox.ForeColor = hView.ForeColor;
                    // A null character in immediate means the edit did not start from a keystroke,
                    // so the box shows the current value; otherwise it starts with only the typed
                    // character, so pressing '7' gives "7".
                    textBox.Text = immediate == '\0' ? ConvertToString(data) : immediate.ToString();
                    textBox.TextAlign = hAlign;
                    textBox.Tag = data;

                    // When the full value is shown, all of it is selected so typing replaces it;
                    // after a typed character, the caret goes to position 1, just past that
                    // character, so further keys append.
                    if (immediate == '\0')
                    {
                        textBox.SelectAll();
                    }
                    else
                    {
                        textBox.Select(1, 0);
                    }

                    return textBox;
                }
            }

            // Reached for every other cell type, and for a FixedChoice type whose data is not
            // FixedChoiceCellTreeTableViewCellData.
            return null;
        }

        /// <summary>
        /// Builds new cell data from the editing control. Tag must hold the cell data set by
        /// BeginEdit, and for fixed choices the control must be a ComboBox; returns null when no
        /// branch matches.
        /// </summary>
        public object AcceptEdit(TreeTableViewNode node, Control control)
        {
            TextBox textBox = control as TextBox;
            GenericCellTreeTableViewCellData cellData = (GenericCellTreeTableViewCellData)control.Tag;
            if (cellData.Type == GenericCellDataType.FixedChoice)
            {
                FixedChoiceCellTreeTableViewCellData choice = cellData as FixedChoiceCellTreeTableViewCellData;
                if (choice != null)
                {
                    // The new choice keeps the old item list and takes the selected index, which
                    // is -1 when nothing is selected.
                    return new FixedChoiceCellTreeTableViewCellData(((ComboBox)control).SelectedIndex, choice.Items);
                }
            }
            else if (cellData.Type == GenericCellDataType.Range32)
            {
                Range32CellTreeTableViewCellData range32 = cellData as Range32CellTreeTableViewCellData;
                if (range32 != null)
                {
                    string result = textBox.Text;
                    // On failed validation, the silent editor swaps in range32.Trim(result), while
                    // the prompting editor shows the message and leaves result unchanged.
                    if (!range32.Validate(result))
                    {
                        if (_isSilent)
                        {
                            result = range32.Trim(result);
                        }
                        else
                        {
                            VeltebexMessageBox.ShowError("Value not allowed");
                        }
                    }

                    // Min, Max, Signed and Converter are copied from the old data, so the new cell
                    // keeps the same limits and conversion.
                    return new Range32CellTreeTableViewCellData(result, range32.Min, range32.Max, range32.Signed, range32.Converter);
                }
            }
            else if (cellData.Type == GenericCellDataType.Real)
            {
                RealCellTreeTableViewCellData real = cellData as RealCellTreeTableViewCellData;
                if (real != null)
                {
                    string result = textBox.Text;
                    // Applies the same validate, then trim or report, rule as the Range32 branch,
                    // using the real cell's own Validate and Trim.
                    if (!real.Validate(result))
                    {
                        if (_isSilent)
                        {
                            result = real.Trim(result);
                        }
                        else
                        {
                            VeltebexMessageBox.ShowError("Value not allowed");
                        }
                    }

                    return new RealCellTreeTableViewCellData(result, real.Min, real.Max, real.Converter);
                }
            }

            return null;
        }

        /// <summary>
        /// Answers false for every node and column.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Hungarian notation is unnecessary.")]
        public bool OneClickEdit(TreeTableViewNode node, int columnIndex)
        {
            return false;
        }

        /// <summary>
        /// Returns the cell data's ToString for generic cell data and an empty string for anything
        /// else, including null.
        /// </summary>
        protected static string ConvertToString(object value)
        {
            var treeCellData = value as GenericCellTreeTableViewCellData;
            return treeCellData == null ? string.Empty : treeCellData.ToString();
        }
    }
}
