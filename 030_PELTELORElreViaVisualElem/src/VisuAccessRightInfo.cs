namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>One user group's right on an element, as an element's user management property stores it.</summary>
    public class VisuAccessRightInfo : IVisuAccessRightInfo
    {
        public VisuAccessRightInfo()
        {
            GroupId = -1;
            GroupName = string.Empty;
        }

        public int GroupId { get; set; }

        public string GroupName { get; set; }

        public VisuAccessRightType AccessRight { get; set; }

        public override string ToString()
        {
            return string.Format("{0}: {1}", GroupName, AccessRight);
        }
    }
}
