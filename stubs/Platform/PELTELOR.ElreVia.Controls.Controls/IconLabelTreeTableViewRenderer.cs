// Stand-in for the host platform: the renderer that draws an icon and a label, and its cell value.
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class IconLabelTreeTableViewCellData
    {
        public IconLabelTreeTableViewCellData(Image image, string stLabel)
        {
            Image = image;
            Label = stLabel;
        }

        public Image Image { get; }

        public object Label { get; }
    }

    public class IconLabelTreeTableViewRenderer : LabelTreeTableViewRenderer
    {
        public IconLabelTreeTableViewRenderer(bool bPathEllipses)
            : base(bPathEllipses)
        {
        }

        public override void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            IconLabelTreeTableViewCellData data = node.GetValue(nColumnIndex) as IconLabelTreeTableViewCellData;
            if (data?.Image != null)
                g.DrawImage(data.Image, CellBounds(g).Location);
            base.DrawCell(node, nColumnIndex, g);
        }

        public override string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
        {
            IconLabelTreeTableViewCellData data = node.GetValue(nColumnIndex) as IconLabelTreeTableViewCellData;
            return data != null ? System.Convert.ToString(data.Label) : base.GetStringRepresentation(node, nColumnIndex);
        }
    }
}
