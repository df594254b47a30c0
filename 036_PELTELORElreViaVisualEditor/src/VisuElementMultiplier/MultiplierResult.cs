namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier
{
    /// <summary>
    /// Written from its callers: what the user chose in the multiplier's dialog; the command copies
    /// the element over a grid of CountElementsX by CountElementsY, each copy moved by its size plus
    /// the offsets, with the array indexes running from the start indexes by the increments.
    /// </summary>
    internal class MultiplierResult
    {
        internal int CountElementsX { get; set; }

        internal int CountElementsY { get; set; }

        internal int HorizontalOffset { get; set; }

        internal int VerticalOffset { get; set; }

        internal int StartIndex1stDim { get; set; }

        internal int StartIndex2ndDim { get; set; }

        internal int Increment1stDim { get; set; }

        internal int Increment2ndDim { get; set; }

        internal EElementArrangement ElementArrangement { get; set; }

        internal EElementOrientation ElementOrientation { get; set; }
    }
}
