// Stand-in for the host platform: the item a property view node shows (what is set is kept).
namespace PELTELOR.ElreVia.PropertyView
{
    public class PropertyViewItem : IPropertyViewItem
    {
        public string Category { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public PropertyViewAccess Access { get; set; }

        public PropertyViewType Type { get; set; }

        public object Tag { get; set; }

        public IPropertyViewObjectWrapper ObjectWrapper { get; set; }

        public object DataObject { get; set; }

        public IPropertyViewEditorFactory EditorFactory { get; set; }

        public System.Guid EditorGuid { get; set; }

        public System.Guid RendererGuid { get; set; }

        public IPropertyViewRendererFactory RendererFactory { get; set; }
    }
}
