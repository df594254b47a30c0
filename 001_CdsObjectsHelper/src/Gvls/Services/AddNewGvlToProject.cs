using System;
using System.Linq;
using _3S.ElreVia.Core.Components;
using CodeBase.Gvl;

namespace CdsObjectsHelper.Gvls.Services
{
    /// <summary>
    /// Adds a GVL to the primary project's active application, or to the application's folder
    /// named by the path ("Folder/Subfolder"); a folder the application lacks is made.
    /// </summary>
    [TypeGuid("{3B1E7C59-0D2A-4F86-9C4E-7A5D1B3F8E20}")]
    internal class AddNewGvlToProject : IAddNewGvlToProject
    {
        public void Execute(string path, string name)
        {
            var parent = AP.Deps.FinderFactory.CreateFromActiveApplication().ApplicationStub;
            foreach (var folder in (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                parent = CodeObject.MetaObjectStubExtension.GetChildren<_3S.ElreVia.Core.Objects.IObject>(parent, stub => stub.Name == folder).FirstOrDefault()
                    ?? AP.Deps.ObjectMgr.GetMetaObjectStub(parent.ProjectHandle, AP.Deps.ObjectMgr.AddObject(parent.ProjectHandle, parent.ObjectGuid, Guid.NewGuid(), new _3S.ElreVia.Core.Objects.FolderObject(), folder, -1));
            GvlHelper.CreateGvl(parent.ProjectHandle, parent.ObjectGuid, name);
        }
    }
}
