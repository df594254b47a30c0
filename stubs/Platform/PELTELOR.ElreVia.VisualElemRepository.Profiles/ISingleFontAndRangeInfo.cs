// Stand-in for the host platform: a font the visualisations use, with the character ranges they use of it.
namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public interface ISingleFontAndRangeInfo
    {
        string Fontname { get; }
    }
}
