/*
 * Builds a POU object from declaration text and either a language or ST implementation text, then
 * adds it below the application through Add. Add walks the folder path down from the application.
 * At each step it reuses a child with that name or adds a new folder object, and it places the POU
 * in the last folder reached.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.STObject;

namespace CdsObjectsHelper.Pous.Services
{
    /// <summary>
    /// Adds a POU to the primary project's active application, or to the application's folder
    /// named by the path ("Folder/Subfolder"); a folder the application lacks is made.
    /// </summary>
    [TypeGuid("{6D8F0A2C-4E6A-4C8D-0F2B-5A7C9E1D3F4B}")]
    internal class AddNewPouToProject : IAddNewPouToProject
    {
        public void Execute(string path, string name, string interfaceText, IecLanguage iecLanguage)
        {
            // ST gets a structured-text implementation object; any other language gets a language
            // implementation object named by the text of the enum value.
            Add(path, name, new POUObject(interfaceText, iecLanguage == IecLanguage.ST ? new STImplementationObject() : (IObject)new LanguageImplementationObject(iecLanguage.ToString())));
        }

        public void Execute(string path, string name, string interfaceText, string implementText)
        {
            var implementation = new STImplementationObject();
            implementation.TextDocument.Text = implementText;
            Add(path, name, new POUObject(interfaceText, implementation));
        }

        private static void Add(string path, string name, IObject pou)
        {
            var parent = AP.Deps.FinderFactory.CreateFromActiveApplication().ApplicationStub;
            // Empty entries are dropped, so "A//B/" walks A and then B, and a null or empty path
            // puts the POU straight under the application. Names are compared exactly, including
            // case, and any child with the name is reused.
            foreach (var folder in (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                parent = CodeObject.Finder.GetApplicationChildFrom(parent, stub => stub.Name == folder)
                    ?? AP.Deps.ObjectMgr.GetMetaObjectStub(parent.ProjectHandle, AP.Deps.ObjectMgr.AddObject(parent.ProjectHandle, parent.ObjectGuid, Guid.NewGuid(), new FolderObject(), folder, -1));
            AP.Deps.ObjectMgr.AddObject(parent.ProjectHandle, parent.ObjectGuid, Guid.NewGuid(), pou, name, -1);
        }
    }
}
