// Stand-in for the host platform: a global variable list object with its declaration text.
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.TextDocument;
using _3S.ElreVia.VarDeclObject;

namespace _3S.ElreVia.GVLObject
{
    [TypeGuid("{6A3D1F08-2C5B-4E97-A1D4-8F0B3C2E5A71}")]
    public class GVLObject : IGVLObject, ITextVarDeclObject
    {
        private IMetaObject _metaObject;

        /// <summary>The meta object it was given, else its entry in the object manager (null in none).</summary>
        public IMetaObject MetaObject
        {
            get { return _metaObject ?? Find(); }
            set { _metaObject = value; }
        }

        public ITextDocument TextDocument { get; } = new TextDocument.TextDocument();

        private IMetaObject Find()
        {
            var objects = ComponentManager.Singleton?.InstanceFactory.SystemInstances.OfType<ObjectManager>().FirstOrDefault();
            if (objects != null)
            {
                foreach (int handle in objects.ProjectHandles)
                {
                    foreach (System.Guid guid in objects.GetAllObjects(handle))
                    {
                        IMetaObject metaObject = objects.GetObjectToRead(handle, guid);
                        if (metaObject.Object == this)
                        {
                            return metaObject;
                        }
                    }
                }
            }
            return null;
        }
    }
}
