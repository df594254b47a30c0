// Stand-in for the host platform: one text list of a text list container, with its name.
namespace PELTELOR.ElreVia.TextList
{
    public interface ITextListObjectImplementation
    {
        string TextListName { get; }

        ITextListObject TextListObject { get; }
    }
}
