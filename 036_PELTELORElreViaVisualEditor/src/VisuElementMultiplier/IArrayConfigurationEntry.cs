namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>
    /// One place of a visual element (a member or an input action's snippet) that names an array
    /// through the multiplier's index placeholders.
    /// </summary>
    internal interface IArrayConfigurationEntry : System.ICloneable
    {
        /// <summary>The array the entry names.</summary>
        ArrayInformation ConfiguredArray { get; }

        /// <summary>The value after the array has been configured.</summary>
        string NewValue { get; set; }

        /// <summary>The value before the array has been configured.</summary>
        string OldValue { get; set; }

        /// <summary>The entry's value in the element.</summary>
        string GetConfigurationEntry(IVisualElem5 elem);

        /// <summary>Writes the entry's value into the element.</summary>
        void SetConfigurationEntry(IVisualElem5 elem, string stValue);
    }
}
