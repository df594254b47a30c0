namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its callers (the input event helper in VisuInputConfigurationWrapper.cs, GenericVisualElem): what
    /// an element's property view item stands for, kept as its tag.
    /// </summary>
    public enum PropertyViewItemTag
    {
        /// <summary>An input event of the element (its value: the event's actions).</summary>
        InputData,

        /// <summary>A configured action of an input event.</summary>
        InputActionData
    }
}
