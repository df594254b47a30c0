namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element that scales its content.</summary>
    public interface IScalingElementCreator2
    {
        VisuEnumIsotropicType ScaleType { get; set; }

        VisuEnumIsotropicTypeExtended ScaleTypeExtended { get; set; }
    }
}
