namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// A configuration node of the import tree, handed to the device importer that creates its device.
    /// </summary>
    public interface IPLCopenXMLConfigImportObject
    {
        string Name { get; }

        IPLCopenDeviceImporter PLCopenDeviceImporter { get; set; }

        bool MarkedForImport { get; set; }
    }
}
