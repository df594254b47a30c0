// Stand-in for the host platform: the image pool searcher. It looks through the image pools of the project an object
// stands in: an id "Pool.Image" names its pool, else the first pool holding the image is found (libraries' pools
// are not searched). Initialize's object is not read: every pool of its project is searched, not only those
// reachable from the object; bIncludeLibraries is not honoured: which library projects the object's application
// references the searcher is not told, so no library's pool is searched.
using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ImagePool
{
    [TypeGuid("{9FA073FA-1519-4c3e-9695-624712FC4C88}")]
    public class ImagePoolSearcher : IImagePoolSearcher2
    {
        private int _nProjectHandle;

        public void Initialize(int nProjectHandle, Guid objectGuid, bool bIncludeLibraries)
        {
            _nProjectHandle = nProjectHandle;
        }

        public IImagePoolObject SearchForImagePool(string stImageId)
        {
            string[] parts = stImageId.Split('.');
            string stId = parts[parts.Length - 1];
            IImagePoolObject holding = null;
            foreach (IMetaObject mo in new ObjectManager().GetAllObjects(_nProjectHandle))
            {
                IImagePoolObject pool = mo.Object as IImagePoolObject;
                if (pool == null)
                    continue;
                if (parts.Length > 1 && mo.Name == parts[parts.Length - 2])
                    return pool;
                int iIndex = 0;
                if (holding == null && pool.ContainsID(stId, ref iIndex))
                    holding = pool;
            }
            return holding;
        }

        public bool LookInGlobalImagePool { get; set; }

        public bool LookInLibraries { get; set; }

        /// <summary>The image pools of the project, in the order SearchForImagePool looks through them.</summary>
        public IMetaObjectStub[] GetImagePoolStubsInSearchOrder()
        {
            ObjectManager objectManager = new ObjectManager();
            System.Collections.Generic.List<IMetaObjectStub> pools = new System.Collections.Generic.List<IMetaObjectStub>();
            foreach (IMetaObject mo in objectManager.GetAllObjects(_nProjectHandle))
            {
                if (mo.Object is IImagePoolObject)
                    pools.Add(objectManager.GetMetaObjectStub(mo.ProjectHandle, mo.ObjectGuid));
            }
            return pools.ToArray();
        }
    }
}
