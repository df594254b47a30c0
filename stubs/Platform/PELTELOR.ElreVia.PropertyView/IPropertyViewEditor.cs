// Stand-in for the host platform: the property view's editor of a cell, made by an editor factory; no member of it
// is called yet.
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewEditor
    {
    }
}
