using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.STObject;
using CodeObject;

namespace CodeBase.Helper
{
    /// <summary>
    /// The POUs by name: whether one is there in a project (wherever it sits, as <see cref="GetPou"/>
    /// finds it), and the POU object of the primary project's active application (none when the
    /// application lacks it).
    /// </summary>
    public static class PouHelper
    {
        public static bool ExistsPou(int projectHandle, string pouName) => GetPou(projectHandle, pouName) != null;

        public static IPOUObject GetPOUObject(string pouName) => Finder.GetActiveApplication().GetPouFrom(pouName)?.To<IPOUObject>();

        /// <summary>The first POU of the project with the name, wherever it sits; null when there is none.</summary>
        public static IPOUObject GetPou(int projectHandle, string pouName)
        {
            var objectMgr = (IObjectManager7)SystemInstances.ObjectMgr;
            return objectMgr.GetAllObjects(projectHandle, pouName)
                .Select(guid => objectMgr.GetObjectToRead(projectHandle, guid).Object)
                .OfType<IPOUObject>()
                .FirstOrDefault();
        }

        /// <summary>Adds a POU with the declaration and structured text below the parent node.</summary>
        public static void CreatePou(IPSNode parentNode, Guid pouGuid, string pouName, string declaration, string implementation)
        {
            var stImplementation = new STImplementationObject();
            stImplementation.TextDocument.Text = implementation;
            SystemInstances.ObjectMgr.AddObject(parentNode.ProjectHandle, parentNode.ObjectGuid, pouGuid, new POUObject(declaration, stImplementation), pouName, -1);
        }

        /// <summary>Adds a POU with the declaration and structured text to the primary project's active application.</summary>
        public static IMetaObjectStub CreatePou(string pouName, string declaration, string implementation)
        {
            var application = Finder.GetActiveApplication();
            var pouGuid = Guid.NewGuid();
            var stImplementation = new STImplementationObject();
            stImplementation.TextDocument.Text = implementation;
            SystemInstances.ObjectMgr.AddObject(application.ProjectHandle, application.ObjectGuid, pouGuid, new POUObject(declaration, stImplementation), pouName, -1);
            return SystemInstances.ObjectMgr.GetMetaObjectStub(application.ProjectHandle, pouGuid);
        }

        /// <summary>
        /// Adds a POU with the declaration and the implementation object below the parent node;
        /// afterCreation runs once it is in the project.
        /// </summary>
        public static void CreatePou(IPSNode parentNode, Guid pouGuid, string pouName, string declaration, _3S.ElreVia.ImplementationObject.IImplementationObject implementation, Action afterCreation)
        {
            SystemInstances.ObjectMgr.AddObject(parentNode.ProjectHandle, parentNode.ObjectGuid, pouGuid, new POUObject(declaration, implementation), pouName, -1);
            afterCreation?.Invoke();
        }

        /// <summary>A new, empty structured-text implementation.</summary>
        public static STImplementationObject CreateSTImplementationObject() => new STImplementationObject();

        /// <summary>Writes the POU's declaration and structured text.</summary>
        public static void UpdatePouST(int projectHandle, Guid pouGuid, string declaration, string implementation)
        {
            new CdsObjectsHelper.Pous.PouHelper().UpdateST(SystemInstances.ObjectMgr.GetMetaObjectStub(projectHandle, pouGuid), declaration, implementation);
        }

        /// <summary>Writes the POU's declaration and structured text; a null declaration leaves it as it is.</summary>
        public static void UpdatePouST(IMetaObjectStub pou, string declaration, string implementation) => UpdatePouST(pou.ProjectHandle, pou.ObjectGuid, declaration, implementation);

        /// <summary>The name of the folder the POU sits in; null when it sits in none.</summary>
        public static string GetPouFolderName(int projectHandle, string pouName)
        {
            return FolderHelper.GetParentFolderName(projectHandle, GetPou(projectHandle, pouName).MetaObject.ObjectGuid);
        }

        public static bool IsPouInCorrectFolder(int projectHandle, string pouName, string folderName)
        {
            return GetPouFolderName(projectHandle, pouName) == folderName;
        }
    }
}
