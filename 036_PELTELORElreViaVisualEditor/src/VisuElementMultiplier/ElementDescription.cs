namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    /// <summary>
    /// Written from its callers: an element kind by its element name and IEC type name; the
    /// multiplier keeps the kinds it does not copy as keys, so two equal pairs are one key.
    /// </summary>
    internal struct ElementDescription
    {
        private readonly string _stElementName;
        private readonly string _stTypeName;

        internal ElementDescription(string stElementName, string stTypeName)
        {
            _stElementName = stElementName;
            _stTypeName = stTypeName;
        }
    }
}
