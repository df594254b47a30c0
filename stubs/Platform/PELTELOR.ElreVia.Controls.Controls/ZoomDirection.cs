// Stand-in for the host platform: the direction a zoom step goes (read by the visual editor's mouse wheel zoom).
namespace PELTELOR.ElreVia.Controls.Controls
{
    public enum ZoomDirection
    {
        Descrease,
        Increase,
        ZoomToOriginalSize
    }
}
