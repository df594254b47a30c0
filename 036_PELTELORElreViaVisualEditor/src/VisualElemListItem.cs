using System.Drawing;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the visual editor fills it for each element of the element list): what the list shows
    /// of an element.
    /// </summary>
    internal class VisualElemListItem : IVisualElemListItem3
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public Rectangle Position { get; set; }

        public string Type { get; set; }

        public int Index { get; set; }

        public Image Image { get; set; }

        public bool LimitedAccessRights { get; set; }

        public bool RectangleType { get; set; }
    }
}
