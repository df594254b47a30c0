// Stand-in for the host platform: makes the (empty) editor for objects of the types it accepts;
// the host then sets the object on it.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IEditorFactory
    {
        bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes);

        IEditor Create();
    }
}
