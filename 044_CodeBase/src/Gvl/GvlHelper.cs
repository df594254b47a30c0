using System;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.VarDeclObject;

namespace CodeBase.Gvl
{
    /// <summary>
    /// Creates global variable lists and writes their declaration text; an instance rewrites the
    /// declarations of one list in a transaction.
    /// </summary>
    public class GvlHelper
    {
        /// <summary>Adds a new, empty GVL of the registered GVL object class below the parent object.</summary>
        public static IGVLObject CreateGvl(int projectHandle, Guid parentGuid, string name)
        {
            return CreateGvl(projectHandle, parentGuid, Guid.NewGuid(), name);
        }

        /// <summary>The same with the given object guid.</summary>
        public static IGVLObject CreateGvl(int projectHandle, Guid parentGuid, Guid objectGuid, string name)
        {
            Guid gvlType = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IGVLObject).FullName).First();
            var gvl = ComponentManager.Singleton.InstanceFactory.CreateInstance<IGVLObject>(gvlType);
            var objectMgr = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            Guid gvlGuid = objectMgr.AddObject(projectHandle, parentGuid, objectGuid, gvl, name, -1);
            return (IGVLObject)objectMgr.GetObjectToRead(projectHandle, gvlGuid).Object;
        }

        /// <summary>
        /// Writes the declaration text of the GVL when it differs; beforeUpdate and afterUpdate run
        /// around the write (afterUpdate also when it fails).
        /// </summary>
        public static void UpdateGvlContent(int projectHandle, Guid objectGuid, string content, Action beforeUpdate, Action afterUpdate)
        {
            var objectMgr = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            if (((ITextVarDeclObject)objectMgr.GetObjectToRead(projectHandle, objectGuid).Object).TextDocument.Text == content)
            {
                return;
            }
            beforeUpdate?.Invoke();
            IMetaObject metaObject = null;
            try
            {
                metaObject = objectMgr.GetObjectToModify(projectHandle, objectGuid);
                ((ITextVarDeclObject)metaObject.Object).TextDocument.Text = content;
            }
            finally
            {
                if (metaObject != null)
                {
                    objectMgr.SetObject(metaObject, true, null);
                }
                afterUpdate?.Invoke();
            }
        }

        /// <summary>Adds a GVL with the name and declaration text below the parent node.</summary>
        public static IGVLObject CreateGvl(string name, string content, IPSNode parentNode)
        {
            var gvl = CreateGvl(parentNode.ProjectHandle, parentNode.ObjectGuid, name);
            UpdateGvlContent(parentNode.ProjectHandle, gvl.MetaObject.ObjectGuid, content);
            return gvl;
        }

        public static void UpdateGvlContent(int projectHandle, Guid objectGuid, string content)
        {
            UpdateGvlContent(projectHandle, objectGuid, content, null, null);
        }

        public static bool ExistsGvl(int projectHandle, string name) => GetGvl(projectHandle, name) != null;

        /// <summary>The name of the folder the GVL sits in; null when it sits in none.</summary>
        public static string GetGvlFolderName(int projectHandle, string name)
        {
            return Helper.FolderHelper.GetParentFolderName(projectHandle, GetGvl(projectHandle, name).MetaObject.ObjectGuid);
        }

        public static bool IsGvlInCorrectFolder(int projectHandle, string name, string folderName)
        {
            return GetGvlFolderName(projectHandle, name) == folderName;
        }

        /// <summary>The first GVL of the project with the given name; null when the project has none so named.</summary>
        public static IGVLObject GetGvl(int projectHandle, string name)
        {
            var objectMgr = ComponentManager.Singleton.GetSystemInstance<IObjectManager7>();
            return objectMgr.GetAllObjects(projectHandle, name)
                .Select(guid => objectMgr.GetObjectToRead(projectHandle, guid).Object)
                .OfType<IGVLObject>()
                .FirstOrDefault();
        }

        /// <summary>Adds a new, empty GVL with the given object guid below the parent node and returns its node.</summary>
        public static IPSNode CreateGvl(Guid objectGuid, string name, IPSNode parentNode)
        {
            Guid gvlType = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IGVLObject).FullName).First();
            var gvl = ComponentManager.Singleton.InstanceFactory.CreateInstance<IGVLObject>(gvlType);
            var objectMgr = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            objectMgr.AddObject(parentNode.ProjectHandle, parentNode.ObjectGuid, objectGuid, gvl, name, -1);
            return objectMgr.GetProjectStructure(parentNode.ProjectHandle).FindNode(objectGuid, true);
        }

        private int _projectHandle;
        private Guid _gvlGuid;
        private string _content;

        /// <summary>Starts rewriting the declarations of the list; <see cref="CloseTransaction"/> writes them.</summary>
        public void OpenTransaction(int projectHandle, Guid gvlGuid)
        {
            var objectMgr = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            _projectHandle = projectHandle;
            _gvlGuid = gvlGuid;
            _content = ((ITextVarDeclObject)objectMgr.GetObjectToRead(projectHandle, gvlGuid).Object).TextDocument.Text;
        }

        /// <summary>Drops every declaration of the list.</summary>
        public void ClearGvl()
        {
            _content = "VAR_GLOBAL\nEND_VAR\n";
        }

        /// <summary>Declares an array of the type with the dimensions; gives the name declared.</summary>
        public string CreateArray(string name, string type, params ArrayDimensionPair[] dimensions)
        {
            string declaration = "\t" + name + " : ARRAY[" + string.Join(", ", dimensions.Select(d => d.LowerBound + ".." + d.UpperBound)) + "] OF " + type + ";\n";
            int end = string.IsNullOrEmpty(_content) ? -1 : _content.LastIndexOf("END_VAR", StringComparison.OrdinalIgnoreCase);
            _content = end < 0 ? "VAR_GLOBAL\n" + declaration + "END_VAR\n" : _content.Insert(end, declaration);
            return name;
        }

        /// <summary>Writes the declarations into the list (when they changed).</summary>
        public void CloseTransaction()
        {
            UpdateGvlContent(_projectHandle, _gvlGuid, _content);
        }
    }

    /// <summary>The lower and upper bound of one dimension of an array.</summary>
    public class ArrayDimensionPair
    {
        public ArrayDimensionPair(int lowerBound, int upperBound)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public int LowerBound { get; }

        public int UpperBound { get; }
    }
}
