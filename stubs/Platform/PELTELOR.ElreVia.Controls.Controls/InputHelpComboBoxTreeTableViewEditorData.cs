// Stand-in for the host platform: one entry of the input-help combo box editor, the text it shows and the value it stands for.
namespace PELTELOR.ElreVia.Controls.Controls
{
    public class InputHelpComboBoxTreeTableViewEditorData
    {
        public InputHelpComboBoxTreeTableViewEditorData(string stText, string stValue)
        {
            Text = stText;
            Value = stValue;
        }

        public string Text { get; }

        public string Value { get; }

        /// <summary>The combo box lists the entries by their text.</summary>
        public override string ToString() => Text;
    }
}
