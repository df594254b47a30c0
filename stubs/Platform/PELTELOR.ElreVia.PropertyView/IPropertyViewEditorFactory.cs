// Stand-in for the host platform: makes the property view's editor of a cell by the editor's type GUID (the item's
// EditorGuid).
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewEditorFactory
    {
        IPropertyViewEditor CreatePropertyViewEditor(System.Guid guid);
    }
}
