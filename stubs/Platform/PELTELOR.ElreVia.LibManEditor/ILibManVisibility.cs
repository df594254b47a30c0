// Stand-in for the host platform: an object of a library that says which of its signatures the library manager shows.
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.LibManEditor
{
    public interface ILibManVisibility
    {
        bool IsVisible(ISignature signature);
    }
}
