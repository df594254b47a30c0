/*
 * Keeps one hotkey's key, modifiers, key-down flag, action, element id and access rights in fields
 * tagged with their storage names. The internal constructor fills everything except the access
 * rights, and the parameterless one leaves all fields at 0, null or false. Hotkey returns the
 * object itself, so the key data read through IHotkey and through this class are the same fields.
 * Changes made through CanonicalKeyName or Modifiers therefore show in both.
 */
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject.VisualEditor.Hotkeys
{
    /// <summary>
    /// Written from its callers: one configured hotkey as HotkeyConfiguration.CreateHotkey makes it:
    /// its id in the configuration, its key, what it does, the element it acts on and the user groups
    /// it is allowed for; stored with the configuration.
    /// </summary>
    [TypeGuid("{2C6CBC14-A1CD-48B7-B1FF-8F389F267F5F}")]
    [StorageVersion("3.3.1.0")]
    public class HotkeyInput : GenericObject2, IHotkeyInput2, IHotkey
    {
        [DefaultSerialization("Id")]
        private long _lId;

        [DefaultSerialization("KeyName")]
        private string _stCanonicalKeyName;

        [DefaultSerialization("Modifiers")]
        private HotkeyModifiers _modifiers;

        [DefaultSerialization("ReactToKeyDown")]
        private bool _bReactToKeyDown;

        /// <summary>
        /// This field is marked for deep duplication and is the only one here with a duplication
        /// attribute.
        /// </summary>
        [DefaultSerialization("Action")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private IHotkeyAction _action;

        [DefaultSerialization("ElementId")]
        private int _nElementId;

        /// <summary>
        /// Neither constructor sets this, so AccessRights is null until assigned. The setter keeps
        /// the caller's list object, so later changes to that list show here.
        /// </summary>
        [DefaultSerialization("AccessRights")]
        private List<IVisuAccessRightHotkeyInfo> _accessRights;

        public HotkeyInput()
        {
        }

        internal HotkeyInput(long lId, string stCanonicalKeyName, HotkeyModifiers modifiers, bool bReactToKeyDown, IHotkeyAction action, int nElementId)
        {
            _lId = lId;
            _stCanonicalKeyName = stCanonicalKeyName;
            _modifiers = modifiers;
            _bReactToKeyDown = bReactToKeyDown;
            _action = action;
            _nElementId = nElementId;
        }

        /// <summary>
        /// Id is read-only: it can only be given through the internal constructor, and no member
        /// here changes it.
        /// </summary>
        public long Id
        {
            get { return _lId; }
        }

        /// <summary>The hotkey's key is kept by the input itself.</summary>
        public IHotkey Hotkey
        {
            get { return this; }
        }

        public IHotkeyAction InputAction
        {
            get { return _action; }
        }

        public int ElementId
        {
            get { return _nElementId; }
        }

        public List<IVisuAccessRightHotkeyInfo> AccessRights
        {
            get { return _accessRights; }
            set { _accessRights = value; }
        }

        /// <summary>
        /// This is the only way to change the element id after construction, because ElementId
        /// itself has no setter.
        /// </summary>
        public void SetElementId(int iElementId)
        {
            _nElementId = iElementId;
        }

        public bool ReactToKeyDown
        {
            get { return _bReactToKeyDown; }
        }

        public string CanonicalKeyName
        {
            get { return _stCanonicalKeyName; }
            set { _stCanonicalKeyName = value; }
        }

        public HotkeyModifiers Modifiers
        {
            get { return _modifiers; }
            set { _modifiers = value; }
        }
    }
}
