using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace CodeBase.Helper
{
    /// <summary>
    /// The folders of a project by name: found, made below a parent, renamed, and objects moved into them.
    /// </summary>
    public static class FolderHelper
    {
        public static bool ExistsFolder(int projectHandle, string folderName) => FindFolder(projectHandle, folderName) != null;

        /// <summary>The node of the project's first folder with the name; null when there is none.</summary>
        public static IPSNode FindFolder(int projectHandle, string folderName)
        {
            Guid folderGuid = FindFolderGuid(projectHandle, folderName);
            return folderGuid == Guid.Empty ? null : SystemInstances.ObjectMgr.GetProjectStructure(projectHandle).FindNode(folderGuid, true);
        }

        /// <summary>The project's first folder with the name; null when there is none.</summary>
        public static IFolderObject GetFolder(int projectHandle, string folderName)
        {
            Guid folderGuid = FindFolderGuid(projectHandle, folderName);
            return folderGuid == Guid.Empty ? null : (IFolderObject)SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, folderGuid).Object;
        }

        /// <summary>Adds a folder with the name below the parent object and gives its node.</summary>
        public static IPSNode CreateFolder(int projectHandle, Guid parentGuid, string folderName)
        {
            Guid folderType = ComponentManager.Singleton.PlugInCache.GetTypesFast(typeof(IFolderObject).FullName).First();
            var folder = ComponentManager.Singleton.InstanceFactory.CreateInstance<IFolderObject>(folderType);
            Guid folderGuid = SystemInstances.ObjectMgr.AddObject(projectHandle, parentGuid, Guid.NewGuid(), folder, folderName, -1);
            return SystemInstances.ObjectMgr.GetProjectStructure(projectHandle).FindNode(folderGuid, true);
        }

        /// <summary>Moves the object to the end of the folder.</summary>
        public static void MoveObjectToFolder(int projectHandle, Guid objectGuid, IPSNode folderNode)
        {
            SystemInstances.ObjectMgr.GetProjectStructure(projectHandle).FindNode(objectGuid, true).Move(folderNode, -1);
        }

        public static void UpdateFolderName(int projectHandle, Guid folderGuid, string newName)
        {
            SystemInstances.ObjectMgr.RenameObject(projectHandle, folderGuid, newName);
        }

        /// <summary>The name of the folder the object sits in; null when its parent is no folder.</summary>
        internal static string GetParentFolderName(int projectHandle, Guid objectGuid)
        {
            var objectMgr = SystemInstances.ObjectMgr;
            Guid parentGuid = objectMgr.GetMetaObjectStub(projectHandle, objectGuid).ParentObjectGuid;
            IMetaObjectStub parent = parentGuid == Guid.Empty ? null : objectMgr.GetMetaObjectStub(projectHandle, parentGuid);
            return parent != null && typeof(IFolderObject).IsAssignableFrom(parent.ObjectType) ? parent.Name : null;
        }

        private static Guid FindFolderGuid(int projectHandle, string folderName)
        {
            var objectMgr = SystemInstances.ObjectMgr;
            return objectMgr.GetAllObjects(projectHandle)
                .Select(guid => objectMgr.GetMetaObjectStub(projectHandle, guid))
                .Where(stub => typeof(IFolderObject).IsAssignableFrom(stub.ObjectType) && stub.Name == folderName)
                .Select(stub => stub.ObjectGuid)
                .FirstOrDefault();
        }

        /// <summary>The node of the folder with the name right below the parent; made there when there is none and
        /// create is set, else null.</summary>
        public static IPSNode GetFolderNode(int projectHandle, Guid parentGuid, string folderName, bool create)
        {
            var objectMgr = SystemInstances.ObjectMgr;
            Guid folderGuid = objectMgr.GetMetaObjectStub(projectHandle, parentGuid).SubObjectGuids
                .Select(guid => objectMgr.GetMetaObjectStub(projectHandle, guid))
                .Where(stub => typeof(IFolderObject).IsAssignableFrom(stub.ObjectType) && stub.Name == folderName)
                .Select(stub => stub.ObjectGuid)
                .FirstOrDefault();
            if (folderGuid != Guid.Empty)
                return objectMgr.GetProjectStructure(projectHandle).FindNode(folderGuid, true);
            return create ? CreateFolder(projectHandle, parentGuid, folderName) : null;
        }
    }
}
