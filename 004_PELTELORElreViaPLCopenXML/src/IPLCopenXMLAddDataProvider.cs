namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Extension point of the export side: a plug-in that writes its own addData entries. The import
    /// only collects the registered providers.
    /// </summary>
    public interface IPLCopenXMLAddDataProvider
    {
    }
}
