using System;
using _3S.ElreVia.Core.Objects;
using CdsObjectsHelper.Editors;
using CodeBase.Extensions;

namespace CodeObject
{
    /// <summary>
    /// Editors over objects of the object manager, for code that modifies and saves an object
    /// without a view.
    /// </summary>
    public static class EditorHelper
    {
        /// <summary>An editor of the stub's object that reads it, takes it for modification and saves it.</summary>
        public static IEditor ToGenericEditor(this IMetaObjectStub stub) => new EditorObject<IObject>(stub.ProjectHandle, stub.ObjectGuid);

        /// <summary>Runs the modification on an editor of the stub's object and saves it; false when it throws.</summary>
        public static bool TryModifyAndSaveObject(IMetaObjectStub stub, Action<IEditor> modify) => ToGenericEditor(stub).TryModifyAndSaveObject(modify);
    }
}
