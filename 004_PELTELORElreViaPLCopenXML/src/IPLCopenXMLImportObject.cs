using System;
using System.Drawing;
using System.Xml;
using _3S.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// One node of the import tree: a PLCopen XML element that becomes a project object.
    /// </summary>
    internal interface IPLCopenXMLImportObject
    {
        IPLCopenXMLImportObject Parent { get; }

        IPLCopenXMLImportObject[] Children { get; }

        PLCopenXMLObjectType Type { get; }

        XmlElement RootElement { get; }

        string Name { get; }

        string TypeDisplayName { get; }

        Icon Icon { get; }

        /// <summary>
        /// Creates the object below the parent object and returns its guid (empty when nothing was added).
        /// </summary>
        Guid Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportReporter reporter);

        bool AcceptsParentObject(IObject obj);
    }
}
