namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>
    /// Written from its implementation (LocalizableTextPaths in VisuInputConfigurationWrapper.cs): the paths of a
    /// localizable text's id and of its text.
    /// </summary>
    public interface ILocalizableTextPaths
    {
        string TextIDPath { get; }

        string TextPath { get; }
    }
}
