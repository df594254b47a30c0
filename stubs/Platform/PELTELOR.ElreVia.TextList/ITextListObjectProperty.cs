// Stand-in for the host platform: the property a text list's meta object carries: whether the list
// is downloaded for the visualisation.
namespace PELTELOR.ElreVia.TextList
{
    public interface ITextListObjectProperty : PELTELOR.ElreVia.Core.Objects.IObjectProperty
    {
        bool DownloadForVisu { get; }
    }
}
