// Stand-in for the host platform: the image ID picker an editor opens for an object of a project; it gives the chosen
// image's id, or null or empty when the user cancels.
using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolInputAssistantHelper
    {
        void Initialize(int nProjectHandle, Guid objectGuid);

        string OpenImagePoolInputAssistantDialog(object tag, IWin32Window owner, string stImageId);
    }
}
