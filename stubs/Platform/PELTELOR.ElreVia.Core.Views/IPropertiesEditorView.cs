// Stand-in for the host platform: the pages of an object's properties dialog, the editor they are shown in, the
// factories that open objects in other programs, and controls that validate their input.
using System;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.Core.Views
{
    public interface IEditor
    {
        int ProjectHandle { get; }
        Guid ObjectGuid { get; }
        IMetaObject GetObjectToRead();
        IMetaObject GetObjectToModify();

        /// <summary>Writes the editor's changes to the object (and ends the change when committing).</summary>
        void Save(bool bCommit);

        /// <summary>Shows the object as it is stored again.</summary>
        void Reload();
    }

    public interface IPropertiesEditorView : IEditor
    {
        void Initialize(IEditor editor);
        void Reload();
        void Save(bool bCommit);
        void SetObject(int nProjectHandle, Guid objectGuid);
    }

    public interface IEditorViewFactory
    {
        string Name { get; }
        string Description { get; }
        Icon SmallIcon { get; }
        Icon LargeIcon { get; }
        bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes);
    }

    public interface IPropertiesEditorViewFactory : IEditorViewFactory
    {
        IPropertiesEditorView Create(IMetaObjectStub mos);
    }

    /// <summary>Opens an object in a program outside the frame.</summary>
    public interface IExternalEditorViewFactory : IEditorViewFactory
    {
        void Create(IMetaObjectStub mos);
    }

    public interface IHasDynamicIcons
    {
        Icon GetSmallIcon(IMetaObjectStub mos);
        Icon GetLargeIcon(IMetaObjectStub mos);
    }

    public interface IValidateableControl
    {
        bool Validate(ref string stMessage, ref Control failedControl);
    }
}
