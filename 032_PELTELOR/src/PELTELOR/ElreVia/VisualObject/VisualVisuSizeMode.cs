namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// How a visualization's size is found: from its elements, from its elements and the background image,
    /// or as set in its properties (mode 2, which the editor takes as the visualization's own size).
    /// </summary>
    public enum VisualVisuSizeMode
    {
        Auto = 0,
        AutoIncludeBckGrnd = 1,
        VisuSizeFromBackgroundBitmap = AutoIncludeBckGrnd,
        Specified = 2,
        VisuSizeAbsolut = Specified
    }
}
