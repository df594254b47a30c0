namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element that may be filled with a gradient.</summary>
    public interface IGradientElementCreator
    {
        bool UseGradient { get; set; }

        PELTELOR.ElreVia.PropertyView.GradientView Gradient { get; set; }
    }
}
