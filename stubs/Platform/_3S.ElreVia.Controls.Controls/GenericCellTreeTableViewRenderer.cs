// Stand-in for the host platform: draws a generic cell value as its text.
namespace _3S.ElreVia.Controls.Controls
{
    public class GenericCellTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        public GenericCellTreeTableViewRenderer()
            : base(false)
        {
        }

        public static ITreeTableViewRenderer Generic { get; } = new GenericCellTreeTableViewRenderer();
    }
}
