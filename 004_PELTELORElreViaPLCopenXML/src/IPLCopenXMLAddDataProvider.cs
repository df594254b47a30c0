namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Extension point of the export side: a plug-in that writes its own addData entries. The import
    /// only collects the registered providers.
    /// </summary>
    public interface IPLCopenXMLAddDataProvider
    {
        /// <summary>The entries to write into the addData of an LD body element (stElement is its kind).</summary>
        IData[] GetAddDataObjectLDBody(string stElement, int nProjectHandle, System.Guid objectGuid, string stItem, IPLCopenXMLExportReporter reporter);
    }
}
