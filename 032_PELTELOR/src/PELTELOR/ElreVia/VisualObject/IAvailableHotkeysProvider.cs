namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableHotkeysProvider
    {
        /// <summary>The canonical names of the keys the target offers (HotkeysMappingTable: RETURN_KEY, TAB, F1, ...).</summary>
        System.Collections.Generic.IEnumerable<string> AvailableKeys { get; }
    }
}
