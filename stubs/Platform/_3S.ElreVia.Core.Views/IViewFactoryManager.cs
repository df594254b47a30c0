// Stand-in for the host platform: finds the editor view factory that opens an object type.
using System;

namespace _3S.ElreVia.Core.Views
{
    public interface IViewFactoryManager
    {
        /// <summary>The first registered editor view factory that accepts the object type; Guid.Empty if none does.</summary>
        Guid GetDefaultEditorViewFactory(Type objectType, Type[] embeddedObjectTypes);
    }
}
