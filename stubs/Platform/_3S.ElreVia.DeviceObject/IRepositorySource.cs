// Stand-in for the host platform: a place the device repository keeps installed device
// descriptions in.
namespace _3S.ElreVia.DeviceObject
{
    public interface IRepositorySource
    {
        /// <summary>The URL of the folder the descriptions are in.</summary>
        string LocationUrl { get; }
    }

    public class RepositorySource : IRepositorySource
    {
        public RepositorySource(string locationUrl)
        {
            LocationUrl = locationUrl;
        }

        public string LocationUrl { get; }
    }
}
