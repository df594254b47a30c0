namespace Evsatro.Forms
{
    using Evsatro.Forms.ModulePages.Modbus;

    /// <summary>
    /// Asks the page for the text of one range label: Id names the label, State carries the control
    /// or values it is formatted from, and the handler returns the text in Text.
    /// </summary>
    public class EditMappingFormLabelFormatEventArgs : FormatTextEventArgs
    {
        public EditMappingFormLabelFormatEventArgs(string id)
        {
            this.Id = id;
        }

        public string Id { get; private set; }
    }
}
