/*
 * Converts the control used for in-place editing of a value cell back into new cell data. A combo
 * box selection becomes a fixed-choice cell with the same items, and text box text becomes a
 * 32-bit range cell that keeps the old bounds, sign flag and converter.
 */
namespace _3S.ElreVia.DeviceEditorCIP
{
    using System;
    using System.Windows.Forms;
    using _3S.ElreVia.Controls.Controls;
    internal class ConfigValueCellTreeTableViewEditor : GenericCellTreeTableViewEditor
    {
        /// <summary>
        /// A single shared instance, for use wherever this editor is referenced.
        /// </summary>
        internal static ConfigValueCellTreeTableViewEditor Editor = new ConfigValueCellTreeTableViewEditor();

        public ConfigValueCellTreeTableViewEditor()
            : base(true)
        {
        }

        public object AcceptEdit(TreeTableViewNode node, System.Windows.Forms.Control control)
        {
            // The original cell data is read from the control's Tag, so the control must carry it
            // there.
            GenericCellTreeTableViewCellData cellData = (GenericCellTreeTableViewCellData)control.Tag;

            if (cellData.Type == GenericCellDataType.FixedChoice) { //The cell has a fixed-choice content

                FixedChoiceCellTreeTableViewCellData fixcellData = cellData as FixedChoiceCellTreeTableViewCellData;

                if (fixcellData != null)
                {
                    return new FixedChoiceCellTreeTableViewCellData(((ComboBox)control).SelectedIndex, fixcellData.Items);
                }
            }
            else if (cellData.Type == GenericCellDataType.Numeric32) { //The cell has a numeric 32 bit content

                Range32CellTreeTableViewCellData range32cellData = cellData as Range32CellTreeTableViewCellData;
                if (range32cellData != null)
                {
                    string text = ((TextBox)control).Text;

                    // Text that fails validation is trimmed by the cell data instead of being
                    // rejected, and the result is returned either way.
                    if (!range32cellData.Validate(text))
                    {
                        text = range32cellData.Trim(text);
                    }

                    return new Range32CellTreeTableViewCellData(text, range32cellData.Min, range32cellData.Max, range32cellData.Signed,
                                range32cellData.Converter);
                }
            }

            // Any other cell type, or data whose class doesn't match its type tag, yields null.
            return null;
        }
    }
}
