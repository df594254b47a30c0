// Stand-in for the host platform: finds the image pool that holds an image, searched from an object of a project.
using System;

namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolSearcher
    {
        void Initialize(int nProjectHandle, Guid objectGuid, bool bIncludeLibraries);

        /// <summary>The pool holding the image of that (possibly qualified) id, or null.</summary>
        IImagePoolObject SearchForImagePool(string stImageId);
    }
}
