using System.Collections.Generic;

namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>
    /// The user parameter data of the configuration pages: one data image and one default image
    /// per connection index, and whether values are shown by name.
    /// </summary>
    public interface IUsrPrmContainer
    {
        Dictionary<int, byte[]> DataImage { get; set; }

        Dictionary<int, byte[]> DefDataImage { get; set; }

        void SetToDefault();

        bool Symbolic { get; set; }
    }
}
