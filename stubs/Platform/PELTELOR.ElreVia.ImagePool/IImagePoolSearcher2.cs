// Stand-in for the host platform: a service the visualisation plug-ins are handed, the image pool searcher.
namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolSearcher2 : IImagePoolSearcher
    {
        /// <summary>Whether the search takes in the project's global image pool.</summary>
        bool LookInGlobalImagePool { get; set; }

        /// <summary>Whether the search takes in the image pools of the libraries.</summary>
        bool LookInLibraries { get; set; }

        /// <summary>The image pools the search looks in, in the order it looks.</summary>
        PELTELOR.ElreVia.Core.Objects.IMetaObjectStub[] GetImagePoolStubsInSearchOrder();
    }
}
