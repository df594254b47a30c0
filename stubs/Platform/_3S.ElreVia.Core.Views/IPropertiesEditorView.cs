// Stand-in for the host platform: a page of an object's properties dialog (an editor of the object with its
// control) and the factory that makes it for the objects it accepts. The Properties command shows the pages.
using System;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.Core.Views
{
    public interface IPropertiesEditorView : IEditor
    {
        Control Control { get; }

        /// <summary>The dialog's editor of the object the page reads and modifies.</summary>
        void Initialize(IEditor editor);
    }

    public interface IPropertiesEditorViewFactory
    {
        string Name { get; }

        bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes);

        /// <summary>The page for the object, or null when it has none for it.</summary>
        IPropertiesEditorView Create(IMetaObjectStub mos);
    }
}
