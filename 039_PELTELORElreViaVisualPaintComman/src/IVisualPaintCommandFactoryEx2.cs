namespace PELTELOR.ElreVia.VisualPaintCommands
{
    public interface IVisualPaintCommandFactoryEx2
    {
        /// <summary>A command drawing the image of the image pool with that id into the rectangle, scaled by the factors (given as the bytes of two floats).</summary>
        IVisualPaintCommand CreateDrawBitmap(string stImageId, System.Drawing.Rectangle rect, uint uiDrawType, uint uiColor, byte[] horizontalScaleFactor, byte[] verticalScaleFactor);
    }
}
