// Stand-in for the host platform: a global variable list object; it is its own textual declaration.
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.TextDocument;
using _3S.ElreVia.VarDeclObject;

namespace _3S.ElreVia.GVLObject
{
    [TypeGuid("{ffbfa93a-b94d-45fc-a329-229860183b1d}")]
    public class GVLObject : EmbeddedText, IGVLObject, ITextVarDeclObject, IGVLObject4
    {
        private IMetaObject _metaObject;

        /// <summary>The meta object it was given, else its entry in the object manager (null in none).</summary>
        public new IMetaObject MetaObject
        {
            get { return _metaObject ?? Find(); }
            set { _metaObject = value; }
        }

        /// <summary>The list's declaration is the list itself.</summary>
        public IVarDeclObject Interface => this;

        /// <summary>The text names no owner, so a rename changes nothing in it.</summary>
        public void HandleRenamed()
        {
        }

        public bool AddAttributeSubsequent { get; set; }

        /// <summary>The list's text is its declaration.</summary>
        public string GetDeclarationSnippet() => TextDocument.Text;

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
