// Stand-in for the host platform: the property view (a view of the frame that shows the property nodes of the
// editor in front) as an editor reaches it.
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyView
    {
        /// <summary>Reads the nodes of the editor in front again.</summary>
        void UpdateModel();
    }

    public interface IPropertyViewEx2 : IPropertyView
    {
        /// <summary>Raised when the user has changed values in the view.</summary>
        event PropertyViewModelEventHandler ChangedViewProperties;
    }

    public interface IPropertyViewEx3 : IPropertyViewEx2
    {
        /// <summary>Takes the editor view in front as the provider of the nodes.</summary>
        void CheckEditorViewInFront();

        void ChangeSelection(IPropertyViewNode[] nodes);

        IPropertyViewNode[] GetSelectedNodes();

        /// <summary>The edit position (text position and length combined) in the given column of a node.</summary>
        long GetEditPositionOffset(IPropertyViewNode node, int nColumn);

        void SetEditPositionOffset(IPropertyViewNode node, int nColumn, long lPositionOffset, bool bCancelEdit);
    }
}
