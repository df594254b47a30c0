/*
 * Provides in-place editors for cells that hold GenericCellTreeTableViewCellData. BeginEdit builds
 * a drop-down list for fixed-choice cells, or a text box for Range32 and Real cells, and stores
 * the cell's current data in the control's Tag. AcceptEdit reads that Tag back to build and return
 * a new cell-data object from what the user entered. The two shared instances differ only in how
 * AcceptEdit treats invalid numeric text: Silent trims it and Prompt shows an error message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Controls.Controls;

namespace Evsatro.DiagramEditor.ModulePages.GeneralParameters
{
    public class CellTreeTableViewEditor : ITreeTableViewEditor
    {
        /// <summary>
        /// Shared instance that trims invalid numeric input without a message;
        /// GeneralParametersTable uses it for its value column.
        /// </summary>
        private static ITreeTableViewEditor _silent = new CellTreeTableViewEditor(true);
        /// <summary>
        /// Shared instance that reports invalid numeric input through the message service instead
        /// of trimming it.
        /// </summary>
        private static ITreeTableViewEditor _prompt = new CellTreeTableViewEditor(false);

        /// <summary>
        /// Read only by AcceptEdit, to choose between trimming and showing an error when validation
        /// fails.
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

        #region ITreeTableViewEditor Members

        /// <summary>
        /// Throws for a null node, for a node not attached to a view, or for a cell in the column
        /// that is not GenericCellTreeTableViewCellData. Returns null for any other cell type, or
        /// when the cast to the specific subtype fails. The editComplete argument is not changed.
        /// </summary>
        public Control BeginEdit(TreeTableViewNode node, int columnIndex, char immediate, ref bool editComplete)
        {
            if (node == null) throw new ArgumentNullException("node");

            TreeTableView view = node.View;
            if (view == null) throw new ArgumentException("The node is not associated with a view.");

            GenericCellTreeTableViewCellData cellValue = node.CellValues[columnIndex] as GenericCellTreeTableViewCellData;
            if (cellValue == null) throw new ArgumentException("The node does not contain GenericCellTreeTableViewCellData.");

            Control control = null;

            // Fixed-choice cells get a drop-down list that matches the view's colours, font and
            // cell bounds, so only the listed items can be picked.
            if (cellValue.Type == GenericCellDataType.FixedChoice)
            {
                FixedChoiceCellTreeTableViewCellData fixedValue = cellValue as FixedChoiceCellTreeTableViewCellData;
                if (fixedValue != null)
                {
                    HorizontalAlignment textAlign = view.Columns[columnIndex].TextAlign;

                    ComboBox comboBox = new ComboBox();
                    comboBox.BackColor = view.BackColor;
                    comboBox.Bounds = node.GetBounds(columnIndex, CellBoundsPortion.EntireCell);
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    comboBox.Font = view.Font;
                    comboBox.ForeColor = view.ForeColor;
                    comboBox.IntegralHeight = true;
                    comboBox.Sorted = false;

                    // Items are added as their ToString text; AcceptEdit later keeps only the
                    // selected index and reuses the original item list.
                    foreach (object item in fixedValue.Items)
                        comboBox.Items.Add(item.ToString());

                    // An out-of-range stored selection leaves nothing selected. For example,
                    // Selection -1, or 3 with three items, skips the assignment.
                    if (fixedValue.Selection >= 0 && fixedValue.Selection < comboBox.Items.Count)
                        comboBox.SelectedIndex = fixedValue.Selection;

                    // The original data goes in Tag, because AcceptEdit needs its item list to
                    // rebuild the cell.
                    comboBox.Tag = fixedValue;
                    control = comboBox;
                }
            }
            else 
            if (cellValue.Type == GenericCellDataType.Range32 ||
                cellValue.Type == GenericCellDataType.Real)
            {
                GenericCellTreeTableViewCellData value = cellValue as GenericCellTreeTableViewCellData;

                if (value != null)
                {
                    HorizontalAlignment textAlign = view.Columns[columnIndex].TextAlign;

                    TextBox textBox = new TextBox();
                    textBox.BackColor = view.BackColor;
                    textBox.BorderStyle = BorderStyle.FixedSingle;
                    textBox.Bounds = node.GetBounds(columnIndex, CellBoundsPortion.EntireCell);
                    textBox.Font = view.Font;
                    textBox.ForeColor = view.ForeColor;
                    // immediate is '\0' when editing starts without a keystroke; the box then
                    // shows the current value. Otherwise the typed character replaces the value:
                    // typing '7' starts the text as "7".
                    textBox.Text = (immediate == '\0') ? ConvertToString(value) : immediate.ToString();
                    textBox.TextAlign = textAlign;
                    textBox.Tag = value;

                    // With no keystroke the whole value is selected so typing overwrites it; after
                    // a keystroke the caret sits after the one typed character.
                    if (immediate == '\0')
                        textBox.SelectAll();
                    else
                        textBox.Select(1, 0);

                    control = textBox;
                }
            }
            return control;
        }

        /// <summary>
        /// The control must be one returned by BeginEdit, because its Tag must hold the cell data.
        /// The return value is new cell data built from the control's content, or null when the
        /// type is not handled.
        /// </summary>
        public object AcceptEdit(TreeTableViewNode node, Control control)
        {
            TextBox textBox = control as TextBox;

            GenericCellTreeTableViewCellData data = (GenericCellTreeTableViewCellData)control.Tag;
            if (data.Type == GenericCellDataType.FixedChoice)
            {
                FixedChoiceCellTreeTableViewCellData fixedValue = data as FixedChoiceCellTreeTableViewCellData;
                if (fixedValue != null)
                {
                    // Updates the value of the cell.
                    ComboBox comboBox = (ComboBox)control;
                    // SelectedIndex is -1 when nothing was chosen, and that value goes into the
                    // new cell data unchanged.
                    return new FixedChoiceCellTreeTableViewCellData(comboBox.SelectedIndex, fixedValue.Items);
                }
            }
            else
            if (data.Type == GenericCellDataType.Range32)
            {
                Range32CellTreeTableViewCellData range32 = data as Range32CellTreeTableViewCellData;
                if (range32 != null)
                {
                    string text = textBox.Text;
                    // If Validate rejects the text, Silent replaces it with Trim's result. Prompt
                    // shows an error, and the text entered is used as it is.
                    if (range32.Validate(text) == false)
                    {
                        if (_isSilent)
                        {
                            text = range32.Trim(text);
                        }
                        else
                        {
                            AP.Deps.Engine.MessageService.Error("Value not allowed");
                        }
                    }
                    // The new cell keeps the old limits, sign flag and converter; only the text
                    // changes.
                    return new Range32CellTreeTableViewCellData(text, range32.Min, range32.Max, range32.Signed, range32.Converter);
                }
            }
            else
            if (data.Type == GenericCellDataType.Real)
            {
                RealCellTreeTableViewCellData real = data as RealCellTreeTableViewCellData;
                if (real != null)
                {
                    string text = textBox.Text;
                    if (real.Validate(text) == false)
                    {
                        if (_isSilent)
                        {
                            // Same handling as the Range32 branch, using the Real cell's own
                            // Validate and Trim.
                            text = real.Trim(text);
                        }
                        else
                        {
                            AP.Deps.Engine.MessageService.Error("Value not allowed");
                        }
                    }
                    return new RealCellTreeTableViewCellData(text, real.Min, real.Max, real.Converter);
                }
            }
            return null;
        }

        /// <summary>
        /// This editor reports no one-click editing for any cell.
        /// </summary>
        public bool OneClickEdit(TreeTableViewNode node, int columnIndex)
        {
            return false;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Returns an empty string for null or for any value that is not
        /// GenericCellTreeTableViewCellData; otherwise returns the data's own ToString.
        /// </summary>
        protected static string ConvertToString(object value)
        {
            GenericCellTreeTableViewCellData data = value as GenericCellTreeTableViewCellData;
            if (data == null)
                return string.Empty;
            else
                return data.ToString();
        }

        #endregion
    }
}
