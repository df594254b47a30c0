// Stand-in for the host platform: the additional files of a device description by key.
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.DeviceObject
{
    public class RepositoryFileReferenceCollection : Dictionary<string, IRepositoryFileReference>, IRepositoryFileReferenceCollection
    {
        public string[] FileRefKeys => Keys.ToArray();

        /// <summary>The file of the key; null when the description has none.</summary>
        public new IRepositoryFileReference this[string stKey]
        {
            get { return TryGetValue(stKey, out IRepositoryFileReference reference) ? reference : null; }
            set { base[stKey] = value; }
        }
    }
}
