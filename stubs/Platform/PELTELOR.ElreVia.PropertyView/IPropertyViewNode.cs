// Stand-in for the host platform: a node of the property view's tree and the item it shows.
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewItem
    {
        /// <summary>The categories the item is listed under, separated by '|'.</summary>
        string Category { get; set; }

        /// <summary>The name of the property the item shows.</summary>
        string Name { get; set; }

        /// <summary>What the item's provider keeps with it.</summary>
        object Tag { get; set; }

        /// <summary>The wrapper that turns the property's stored form into the object shown; null for none.</summary>
        IPropertyViewObjectWrapper ObjectWrapper { get; set; }

        /// <summary>The value the item shows (when it has no wrapper).</summary>
        object DataObject { get; set; }

        /// <summary>How the property view shows and edits the value.</summary>
        PropertyViewType Type { get; }

        /// <summary>The factory of the editor the value is edited in; null for the property view's own.</summary>
        IPropertyViewEditorFactory EditorFactory { get; set; }

        string Description { get; set; }

        PropertyViewAccess Access { get; set; }

        /// <summary>The type GUID the editor factory makes the item's editor by.</summary>
        System.Guid EditorGuid { get; set; }

        /// <summary>The type GUID the renderer factory makes the item's renderer by.</summary>
        System.Guid RendererGuid { get; set; }

        IPropertyViewRendererFactory RendererFactory { get; set; }
    }

    public interface IPropertyViewNode
    {
        IPropertyViewItem Item { get; set; }

        int ChildCount { get; }

        IPropertyViewNode GetChild(int nIndex);

        /// <summary>The node above this one; null for a root node.</summary>
        IPropertyViewNode ParentNode { get; set; }

        /// <summary>Adds the node below this one, after the others.</summary>
        void AppendChild(IPropertyViewNode node);
    }

    public interface IPropertyViewNode2 : IPropertyViewNode
    {
    }

    public interface IPropertyViewNode3 : IPropertyViewNode2
    {
        /// <summary>Where the node stands among its siblings (they are shown ordered by it).</summary>
        int SortFlag { get; }

        /// <summary>The node's id, by which the property view keeps it (its expansion) across updates.</summary>
        void SetId(string stId);
    }
}
