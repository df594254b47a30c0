namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The hotkeys configured for a visualization. Their texts sit in the visualization's range of source
    /// positions, which Initialize gives.
    /// </summary>
    public interface IHotkeysConfiguration
    {
        void Initialize(long lStartPosition, long lEndPosition);

        string GetPositionText(long nPosition);

        string GetContentString(ref long nPosition, ref int nLength, bool bWord);

        /// <summary>The configured hotkeys, in their order.</summary>
        System.Collections.Generic.ICollection<IHotkeyInput> ConfiguredHotkeys { get; }

        /// <summary>The mask that takes a hotkey's id out of a source position in the hotkeys' range.</summary>
        long IdRangeMask { get; }

        /// <summary>The configured hotkeys that act on the element with the id (IVisualElem6.Id), in their order.</summary>
        System.Collections.Generic.List<IHotkeyInput> GetHotkeysForElement(int iElementId);

        /// <summary>Takes the hotkey out of the configuration, by its id.</summary>
        void RemoveHotkeyInput(long lId);

        /// <summary>Adds the hotkey (as CreateHotkey made it) to the configuration.</summary>
        void AddHotkeyInput(IHotkeyInput input);

        /// <summary>A new hotkey of the configuration, with a new id, not yet added.</summary>
        IHotkeyInput CreateHotkey(string stCanonicalKeyName, HotkeyModifiers modifiers, bool bReactToKeyDown, IHotkeyAction action, int nElementId);

        /// <summary>Makes the actions of new hotkeys.</summary>
        IHotkeyActionFactory ActionFactory { get; }
    }
}
