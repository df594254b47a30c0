using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Written from its callers: a user group's right on a hotkey, stored with the hotkey (the editor
    /// creates it by its guid and fills it from the element's access rights).
    /// </summary>
    [TypeGuid("{a3b6b8fe-0798-47b4-87ec-1b2af444eb76}")]
    [StorageVersion("3.3.1.0")]
    public class VisuAccessRightHotkeyInfo : GenericObject2, IVisuAccessRightHotkeyInfo
    {
        [DefaultSerialization("GroupId")]
        private int _nGroupId = -1;

        [DefaultSerialization("GroupName")]
        private string _stGroupName;

        [DefaultSerialization("IsOperable")]
        private bool _bIsOperable;

        public int GroupId
        {
            get { return _nGroupId; }
            set { _nGroupId = value; }
        }

        public string GroupName
        {
            get { return _stGroupName; }
            set { _stGroupName = value; }
        }

        public bool IsOperable
        {
            get { return _bIsOperable; }
            set { _bIsOperable = value; }
        }
    }
}
