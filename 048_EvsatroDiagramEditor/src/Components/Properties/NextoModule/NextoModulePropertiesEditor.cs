/*
 * Supplies the properties editor view for NextoModule devices. The factory accepts device object
 * types that have no embedded object types. It creates a view only when the stub is a NextoModule
 * device. The view forwards its project handle, object GUID and objects to the IEditor given in
 * Initialize, and passes Reload and Save on to a lazily created NextoModulePropertyControl.
 */
using System;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using CodeObject;

namespace Evsatro.DiagramEditor.Components.Properties.NextoModule
{
    internal class NextoModulePropertyEditorView : IPropertiesEditorView
    {
        public Control Control => lazyControl.Value;
        /// <summary>
        /// editor is only set by Initialize, so Initialize must run before ProjectHandle,
        /// ObjectGuid or the GetObject methods are used.
        /// </summary>
        public Int32 ProjectHandle => editor.ProjectHandle;
        public Guid ObjectGuid => editor.ObjectGuid;

        public IMetaObject GetObjectToModify()
            => this.editor.GetObjectToModify();
        public IMetaObject GetObjectToRead()
            => this.editor.GetObjectToRead();
        public void Initialize(IEditor editor)
            => this.editor = editor;
        public void Reload()
            => lazyControl.Value.Reload(this);
        public void Save(Boolean bCommit)
            => lazyControl.Value.Save(bCommit);
        /// <summary>
        /// Left empty; the object's identity is read from the editor instead.
        /// </summary>
        public void SetObject(Int32 nProjectHandle, Guid objectGuid)
        {
        }


        private IEditor editor = default!;

        /// <summary>
        /// The control is created on the first read of Control, Reload or Save.
        /// </summary>
        private readonly Lazy<NextoModulePropertyControl> lazyControl = new Lazy<NextoModulePropertyControl>();
    }


    [TypeGuid("{5BF285AF-BA05-4C5F-8705-5282E5BD5294}")]
    internal class NextoModulePropertyEditorViewFactory : IPropertiesEditorViewFactory
    {
        public String Name => StringsLocal.NextoModulePropertyEditorViewFactory_Name;
        public String Description => Name;
        public System.Drawing.Icon? SmallIcon => null;
        public System.Drawing.Icon? LargeIcon => SmallIcon;


        public Boolean AcceptsObjectType(Type objectType, Type[]? embeddedObjectTypes)
        {
            // A null embeddedObjectTypes makes null == 0, which is false, so only an empty array
            // is accepted; for example, IDeviceObject with an empty array gives true and with null
            // gives false.
            return
                typeof(IDeviceObject).IsAssignableFrom(objectType) ?
                embeddedObjectTypes?.Length == 0 :
                false;
        }


        public IPropertiesEditorView? Create(IMetaObjectStub mos)
        {
            // Returns null for any device that is not a NextoModule.
            return
                NextoModuleHelper.NextoModule.IsDevice(mos) ?
                new NextoModulePropertyEditorView() :
                null;
        }
    }
}
