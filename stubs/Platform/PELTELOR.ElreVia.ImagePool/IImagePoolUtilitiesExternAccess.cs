// Stand-in for the host platform: loads the image of an image pool item that holds only its file id.
using System;

namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolUtilitiesExternAccess
    {
        void SetImageInImagePoolItem(IImagePoolItem item, int nProjectHandle, Guid objectGuid);
    }
}
