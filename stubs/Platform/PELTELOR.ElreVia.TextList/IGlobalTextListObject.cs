// Stand-in for the host platform: the global text list (the texts of all visualisations), a text list object of its own kind.
namespace PELTELOR.ElreVia.TextList
{
    public interface IGlobalTextListObject : ITextListObject
    {
    }
}
