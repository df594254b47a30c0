using System;
using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.VarDeclObject;

namespace CodeBase.Gvl
{
    /// <summary>Creates global variable lists and writes their declaration text.</summary>
    public static class GvlHelper
    {
        /// <summary>Adds a new, empty GVL of the registered GVL object class below the parent object.</summary>
        public static IGVLObject CreateGvl(int projectHandle, Guid parentGuid, string name)
        {
            Guid gvlType = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IGVLObject).FullName).First();
            var gvl = ComponentManager.Singleton.InstanceFactory.CreateInstance<IGVLObject>(gvlType);
            var objectMgr = ComponentManager.Singleton.GetSystemInstance<IObjectManager>();
            Guid gvlGuid = objectMgr.AddObject(projectHandle, parentGuid, Guid.NewGuid(), gvl, name, -1);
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
    }
}
