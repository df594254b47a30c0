/*
 * Hosts a PIDControlEditorControl as a floating editor view for one object, identified by the
 * project handle and object GUID given to SetObject. One meta object is cached. GetObjectToRead
 * loads a read copy lazily. GetObjectToModify suspends the factory's modification guard for this
 * GUID and swaps in a writable copy. Save writes that copy back through the object manager, clears
 * the cache and resumes the guard. Reload clears the cache so the control fetches fresh data.
 * Selection, marking and standard commands do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.OnlineUI;

namespace Veltebex.PIDControl.Plugin
{
    [TypeGuid("afe62232-67d4-4dae-b305-c89500f36950")]
    public class PIDControlEditor : IEditorView, IHasOnlineMode2
    {
        private static readonly Guid GUID_STIMPLEMENTATIONOBJECTFACTORY = new Guid(0xCC393387, 0xA21C, 0x4f68, 0xA3, 0xE3, 0x84, 0xC3, 0x69, 0x51, 0x96, 0x5D);

        private PIDControlEditorControl _control;

        private int _projectHandle;
        private Guid _objectGuid;

        private IMetaObject _metaObject;
        private OnlineState _onlineState;

        public PIDControlEditor()
            : base()
        {
            // -1 stands until SetObject supplies the real handle.
            this._projectHandle = -1;
            this._control = new Plugin.PIDControlEditorControl(this);
        }

        #region IEditorView implementation

        public IEditor Editor { get { return this; } }

        public string Caption
        {
            get
            {
                IMetaObject mo = this.GetObjectToRead();
                // An object named "Loop1" gives "Loop1 - " followed by the resource text. With no
                // object loaded, only the resource text is shown.
                if (mo != null)
                    return string.Format(CultureInfo.InvariantCulture, "{0} - {1}", mo.Name, Plugin.Properties.Resources.PIDControlEditorView_Text);
                else
                    return Plugin.Properties.Resources.PIDControlEditorView_Text;
            }
        }

        public Control Control { get { return this._control; } }

        public DockingPosition DefaultDockingPosition { get { return DockingPosition.Float; } }

        public DockingPosition PossibleDockingPositions { get { return DockingPosition.Float; } }

        public string Description { get { return this.Caption; } }

        public Control[] Panes { get { return null; } }

        public Icon LargeIcon { get { return this.SmallIcon; } }

        public Icon SmallIcon { get { return Plugin.Properties.Resources.PidControl; } }

        public Guid ObjectGuid { get { return this._objectGuid; } }

        public int ProjectHandle { get { return this._projectHandle; } }

        public OnlineState OnlineState
        {
            get { return this._onlineState; }
            set
            {
                this._onlineState = value;
                // A non-empty application GUID means online, and Guid.Empty means offline.
                this._control.OnlineIndicator = !value.OnlineApplication.Equals(Guid.Empty);
                // The caption is refreshed after the state changes.
                SystemInstances.Engine.Frame.UpdateCaption(this);
            }
        }

        #region IEditor implementation

        public int ComparePositions(long nPosition1, long nPosition2)
        { return 0; }

        public void GetSelection(out long nPosition, out int nLength)
        {
            nPosition = -1;
            nLength = 0;
        }

        public void Mark(long nPosition, int nLength, object tag)
        { }

        public void Select(long nPosition, int nLength)
        { }

        public void UnmarkAll(object tag)
        { }

        public bool CanExecuteStandardCommand(Guid commandGuid)
        { return false; }

        public void ExecuteStandardCommand(Guid commandGuid)
        { }

        #endregion

        #endregion

        public IMetaObject GetObjectToModify()
        {
            try
            {
                // The factory's guard for this object is suspended before a writable copy is
                // requested. Save resumes it once the copy is written back.
                PIDControlObjectFactory._preventModificationObject.Suspend(this.ObjectGuid);
                // A cached read copy is replaced by a writable one, while an existing writable
                // copy is reused without refetching. If the object no longer exists, whatever is
                // cached, possibly null, is returned.
                if (this._metaObject == null || !this._metaObject.IsToModify)
                {
                    if (SystemInstances.ObjectMgr.ExistsObject(this._projectHandle, this._objectGuid))
                        this._metaObject = SystemInstances.ObjectMgr.GetObjectToModify(this._projectHandle, this._objectGuid);
                }

                return this._metaObject;
            }
            catch (_3S.ElreVia.UserManagement.PermissionNotGrantedException)
            {
                // Missing permission yields null instead of an exception, so callers must handle
                // null.
                return null;
            }
        }

        public IMetaObject GetObjectToRead()
        {
            // The object is fetched only when nothing is cached. A writable copy taken earlier is
            // returned here too.
            if (this._metaObject == null && SystemInstances.ObjectMgr.ExistsObject(this._projectHandle, this._objectGuid))
                this._metaObject = SystemInstances.ObjectMgr.GetObjectToRead(this._projectHandle, this._objectGuid);

            return this._metaObject;
        }

        public void Reload()
        {
            // With the cache cleared, the next Get call fetches from the object manager again.
            this._metaObject = null;

            this._control.Reload();
        }

        public void Save(bool bCommit)
        {
            // Only a writable copy is stored. A cached read copy or an empty cache makes Save do
            // nothing.
            if (this._metaObject != null && this._metaObject.IsToModify)
            {
                PIDControlObject imo = this._metaObject.Object as PIDControlObject;
                imo.GetLanguageModel();

                // bCommit is passed through unchanged, and this editor is given as the source of
                // the change.
                SystemInstances.ObjectMgr.SetObject(this._metaObject, bCommit, this);

                // Dropping the copy makes later reads fetch the stored version.
                this._metaObject = null;
                PIDControlObjectFactory._preventModificationObject.Resume(this.ObjectGuid);
            }
        }

        public void SetObject(int projectHandle, Guid objectGuid)
        {
            this._projectHandle = projectHandle;
            this._objectGuid = objectGuid;
        }

        public bool SelectOnlineState(IOnlineUIServices uiServices, out OnlineState onlineState)
        {
            // The choice is delegated to the UI services, scoped to this editor's project and
            // object.
            return uiServices.SelectOnlineState(this._projectHandle, this._objectGuid, out onlineState);
        }

        public bool NotifyOnly()
        {
            return true;
        }

        public override bool Equals(Object obj)
        {
            // Two editors are equal only if they are of the exact same runtime type and point at
            // the same project handle and object GUID.
            if (obj != null && this.GetType() == obj.GetType())
            {
                PIDControlEditor other = obj as PIDControlEditor;
                return this._projectHandle == other._projectHandle && this._objectGuid == other._objectGuid;
            }
            return false;
        }
    }
}
