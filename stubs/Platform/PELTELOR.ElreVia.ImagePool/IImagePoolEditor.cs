// Stand-in for the host platform: the editor of an image pool object.
namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolEditor : Core.Views.IEditor
    {
    }
}
