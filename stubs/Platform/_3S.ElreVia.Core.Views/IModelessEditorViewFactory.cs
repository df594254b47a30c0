// Stand-in for the host platform: creates the editor views of the object types it accepts.
using System;
using System.Drawing;

namespace _3S.ElreVia.Core.Views
{
    public interface IModelessEditorViewFactory
    {
        string Name { get; }

        string Description { get; }

        Icon SmallIcon { get; }

        Icon LargeIcon { get; }

        IEditorView Create();

        bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes);
    }
}
