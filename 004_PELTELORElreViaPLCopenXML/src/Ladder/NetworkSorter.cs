namespace PELTELOR.ElreVia.PLCopenXML.Ladder
{
    /// <summary>
    /// Polishes up a network. The body hands it out; no step of the import or export calls on it
    /// yet, so it holds nothing.
    /// </summary>
    internal class NetworkSorter
    {
    }
}
