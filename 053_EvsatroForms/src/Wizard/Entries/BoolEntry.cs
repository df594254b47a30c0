/*
 * Pairs a bool value with the text shown for it, so a list item displays the text while still
 * carrying the value.
 */
namespace Evsatro.Forms.Wizard.Entries
{
    internal class BoolEntry
    {
        private readonly string _text;

        public BoolEntry(bool value, string onText)
        {
            this.Value = value;
            _text = onText;
        }

        public bool Value { get; }

        public override string ToString()
        {
            return _text;
        }
    }
}
