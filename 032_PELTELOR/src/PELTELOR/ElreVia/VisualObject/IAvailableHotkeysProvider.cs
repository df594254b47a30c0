namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableHotkeysProvider
    {
        /// <summary>The canonical names of the keys the target offers (the names of System.Windows.Forms.Keys).</summary>
        System.Collections.Generic.IEnumerable<string> AvailableKeys { get; }
    }
}
