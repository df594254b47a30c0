// Stand-in for the host platform: the element repository's utilities for the image ids elements take from the style,
// asked against the style the object's visualisation is shown in.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IStyleElementImageUtilities2 : IStyleElementImageUtilities
    {
        /// <summary>Whether the id names a color of the object's style.</summary>
        bool ElementColorExistsInStyle(string stId, int nProjectHandle, System.Guid objectGuid);

        /// <summary>Whether the object's style holds an entry of that name that tells what the id stands for.</summary>
        bool AdditionalTypeInfosExist(string stId, int nProjectHandle, System.Guid objectGuid);
    }
}
