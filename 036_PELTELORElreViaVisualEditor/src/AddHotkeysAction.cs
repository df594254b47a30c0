namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualObject;

    /// <summary>
    /// Written from its caller (the editor's paste, which adds a pasted element's hotkeys once the element has its
    /// new Id): adds the hotkeys to the visualization's hotkey configuration, pointed at that element; undo takes them
    /// out again.
    /// </summary>
    internal sealed class AddHotkeysAction : IUndoableAction
    {
        private VisualEditor _editor;
        private IHotkeyInput[] _hotkeys;
        private int _nElementId;

        internal AddHotkeysAction(VisualEditor editor, IHotkeyInput[] hotkeys, int nElementId)
        {
            _editor = editor;
            _hotkeys = hotkeys;
            _nElementId = nElementId;
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Redo()
        {
            IHotkeysConfiguration configuration = Configuration();
            if (configuration == null)
                return null;
            foreach (IHotkeyInput hotkey in _hotkeys)
            {
                IHotkeyInput2 hotkey2 = hotkey as IHotkeyInput2;
                if (hotkey2 != null)
                    hotkey2.SetElementId(_nElementId);
                configuration.ConfiguredHotkeys.Add(hotkey);
            }
            _editor.RaiseHotkeysReload();
            return configuration;
        }

        public object Undo()
        {
            IHotkeysConfiguration configuration = Configuration();
            if (configuration == null)
                return null;
            foreach (IHotkeyInput hotkey in _hotkeys)
                configuration.ConfiguredHotkeys.Remove(hotkey);
            _editor.RaiseHotkeysReload();
            return configuration;
        }

        private IHotkeysConfiguration Configuration()
        {
            _editor.GetObjectToModify();
            return _editor.CurrentHotkeysConfiguration;
        }
    }
}
