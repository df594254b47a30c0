namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// How a visualisation client takes its size: from the control it is shown in, from the size its settings give,
    /// or fixed at that size.
    /// </summary>
    public enum VisualClientSizeMode
    {
        SameAsControl = 0,
        Specific = 1,
        FixedSize = 2
    }
}
