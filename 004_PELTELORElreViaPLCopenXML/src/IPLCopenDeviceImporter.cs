using System;
using System.Xml;
using _3S.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Creates the device of one configuration element.
    /// </summary>
    public interface IPLCopenDeviceImporter
    {
        bool AcceptsParentObject(IObject parentObject);

        Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter);
    }

    /// <summary>
    /// Chooses the device importer for a configuration from its Device or ExplicitConnector addData.
    /// </summary>
    public interface IPLCopenDeviceImporterFactory
    {
        IPLCopenDeviceImporter CreateImporter(IPLCopenXMLConfigImportObject configuration, int nIndex, XmlNode deviceNode);
    }
}
