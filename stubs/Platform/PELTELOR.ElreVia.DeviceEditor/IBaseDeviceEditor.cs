// Stand-in for the host platform: the device editor and its pages, as the _3S.ElreVia.DeviceEditor ones are too.
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.DeviceEditor
{
    public interface IBaseDeviceEditor
    {
    }

    /// <summary>The device editor's page: the one _3S.ElreVia.DeviceEditor names.</summary>
    public interface IEditorPage
    {
        string PageName { get; }

        Icon Icon { get; }

        Control Control { get; }
    }
}
