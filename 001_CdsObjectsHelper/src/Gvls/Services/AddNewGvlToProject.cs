using System;
using System.Linq;
using _3S.ElreVia.Core.Components;
using CodeBase.Gvl;

namespace CdsObjectsHelper.Gvls.Services
{
    /// <summary>
    /// Adds a GVL to the primary project's active application, or to the application's folder
    /// named by the path ("Folder/Subfolder").
    /// </summary>
    [TypeGuid("{3B1E7C59-0D2A-4F86-9C4E-7A5D1B3F8E20}")]
    internal class AddNewGvlToProject : IAddNewGvlToProject
    {
        public void Execute(string path, string name)
        {
            var parent = AP.Deps.FinderFactory.CreateFromActiveApplication().ApplicationStub;
            foreach (var folder in (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                parent = CodeObject.MetaObjectStubExtension.GetChildren<_3S.ElreVia.Core.Objects.IObject>(parent, stub => stub.Name == folder).FirstOrDefault()
                    ?? throw new ArgumentException("The application has no folder " + path + ".", nameof(path));
            GvlHelper.CreateGvl(parent.ProjectHandle, parent.ObjectGuid, name);
        }
    }
}
