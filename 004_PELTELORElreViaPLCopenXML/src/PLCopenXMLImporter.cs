/*
 * Checks a PLCopen XML document's root, headers and required sections, then turns its top-level
 * elements into import objects and imports them recursively. Read only constructs objects and
 * reports problems, keeping those that construct. Import creates them in the project and descends
 * into each object's Children, passing the created object's id as the parent. A construction or
 * import failure of the two caught exception kinds is reported and skips only that element and its
 * children.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// The root of the import: reads a PLCopen XML (TC6 0200) project into the tree of import
    /// objects and imports them. The headers and the sections the schema requires are checked and
    /// what is missing is reported; an element an import object rejects is reported with the
    /// reason it gives and left out, and the rest is still imported.
    /// </summary>
    internal class PLCopenXMLImporter
    {
        /// <summary>
        /// The root element must be in exactly this namespace; any other namespace is rejected as
        /// an invalid file.
        /// </summary>
        internal const string TC6Namespace = "http://www.plcopen.org/xml/tc6_0200";

        /// <summary>
        /// The top objects of the file: library references, data types, unions, interfaces, global
        /// variable lists and POUs (below the target object), configurations (at the project's top).
        /// The tool-specific ones come from the project's addData entries named ".../libraries",
        /// ".../union", ".../interface" and ".../globalvars".
        /// </summary>
        internal IList<IPLCopenXMLImportObject> Read(XmlDocument document, IPLCopenXMLImportReporter reporter)
        {
            var objects = new List<IPLCopenXMLImportObject>();
            XmlElement project = document.DocumentElement;
            // A wrong root gives a single error and an empty list; the headers are not checked.
            if (project == null || project.LocalName != "project" || project.NamespaceURI != TC6Namespace)
            {
                reporter.ReportError(Resources.ImportError_InvalidFile);
                return objects;
            }

            CheckHeaders(project, reporter);

            XmlElement types = project["types"];
            XmlElement dataTypes = types != null ? types["dataTypes"] : null;
            XmlElement pous = types != null ? types["pous"] : null;
            XmlElement instances = project["instances"];
            XmlElement configurations = instances != null ? instances["configurations"] : null;
            // Missing sections are reported, but reading goes on, since Children yields nothing
            // for a null parent. Without types, only the types error appears; the data types and
            // POU errors are not added.
            if (types == null)
                reporter.ReportError(Resources.ImportError_TypesMissing);
            else if (dataTypes == null)
                reporter.ReportError(Resources.ImportError_DataTypesMissing);
            if (types != null && pous == null)
                reporter.ReportError(Resources.ImportError_PousMissing);
            if (instances == null)
                reporter.ReportError(Resources.ImportError_InstancesMissing);
            else if (configurations == null)
                reporter.ReportError(Resources.ImportError_ConfigurationsMissing);

            // Objects are listed in a fixed kind order: libraries, data types, unions, interfaces,
            // global variables, POUs, then configurations. Import keeps this order.
            foreach (XmlElement libraries in AbstractPLCopenXMLImportObject.GetPPXDataElements(project, "/libraries"))
                Add(objects, () => new LibrariesPLCopenXMLImportObject(null, libraries), reporter);
            foreach (XmlElement dataType in Children(dataTypes, "dataType"))
                Add(objects, () => new DataTypePLCopenXMLImportObject(null, dataType), reporter);
            foreach (XmlElement union in AbstractPLCopenXMLImportObject.GetPPXDataElements(project, "/union"))
                Add(objects, () => new UnionPLCopenXMLImportObject(null, union), reporter);
            foreach (XmlElement itf in AbstractPLCopenXMLImportObject.GetPPXDataElements(project, "/interface"))
                Add(objects, () => new InterfacePLCopenXMLImportObject(null, itf), reporter);
            foreach (XmlElement globalVars in AbstractPLCopenXMLImportObject.GetPPXDataElements(project, "/globalvars"))
                Add(objects, () => new GlobalVarsPLCopenXMLImportObject(null, globalVars), reporter);
            foreach (XmlElement pou in Children(pous, "pou"))
                Add(objects, () => new POUPLCopenXMLImportObject(null, pou), reporter);
            int index = 0;
            foreach (XmlElement configuration in Children(configurations, "configuration"))
            {
                // A per-iteration copy keeps each lambda's index fixed. The counter advances
                // before construction, so a configuration that fails still uses its number, and
                // the numbers match position among the configuration elements.
                int i = index++;
                Add(objects, () => new ConfigurationPLCopenXMLImportObject(null, i, configuration), reporter);
            }
            return objects;
        }

        /// <summary>
        /// Imports each object below the target (a configuration at the project's top) and then
        /// its children below it.
        /// </summary>
        internal void Import(int nProjectHandle, Guid targetObjectGuid, IEnumerable<IPLCopenXMLImportObject> objects, IPLCopenXMLImportReporter reporter)
        {
            foreach (IPLCopenXMLImportObject obj in objects)
                Import(nProjectHandle, obj.Type == PLCopenXMLObjectType.Configuration ? Guid.Empty : targetObjectGuid, obj, reporter);
        }

        private static void Import(int nProjectHandle, Guid parentObjectGuid, IPLCopenXMLImportObject obj, IPLCopenXMLImportReporter reporter)
        {
            Guid objectGuid;
            try
            {
                // Only schema and not-supported exceptions are reported and swallowed; any other
                // exception propagates to the caller.
                objectGuid = obj.Import(nProjectHandle, parentObjectGuid, reporter);
            }
            catch (XmlSchemaException ex)
            {
                reporter.ReportError(ex.Message);
                return;
            }
            catch (NotSupportedException ex)
            {
                reporter.ReportError(ex.Message);
                return;
            }
            // An empty id, returned for an object that was not added, stops the descent, so its
            // children are never imported without a parent.
            if (objectGuid == Guid.Empty || obj.Children == null)
                return;
            foreach (IPLCopenXMLImportObject child in obj.Children)
                Import(nProjectHandle, objectGuid, child, reporter);
        }

        private static void CheckHeaders(XmlElement project, IPLCopenXMLImportReporter reporter)
        {
            XmlElement fileHeader = project["fileHeader"];
            if (fileHeader == null)
            {
                reporter.ReportError(Resources.ImportError_FileHeaderMissing);
            }
            else
            {
                // Each missing attribute is reported separately, so one file can produce several
                // header errors.
                if (!fileHeader.HasAttribute("companyName"))
                    reporter.ReportError(Resources.ImportError_CompanyNameMissing);
                if (!fileHeader.HasAttribute("productName"))
                    reporter.ReportError(Resources.ImportError_ProductNameMissing);
                if (!fileHeader.HasAttribute("productVersion"))
                    reporter.ReportError(Resources.ImportError_ProductVersionMissing);
                if (!fileHeader.HasAttribute("creationDateTime"))
                    reporter.ReportError(Resources.ImportError_CreationDateTimeMissing);
                else if (!IsDateTime(fileHeader.GetAttribute("creationDateTime")))
                    reporter.ReportError(Resources.ImportError_CreationDateTimeMalformed);
            }

            XmlElement contentHeader = project["contentHeader"];
            if (contentHeader == null)
            {
                reporter.ReportError(Resources.ImportError_ContentHeaderMissing);
            }
            else
            {
                if (!contentHeader.HasAttribute("name"))
                    reporter.ReportError(Resources.ImportError_ContentHeader_NameMissing);
                // A content version only draws a warning.
                if (contentHeader.HasAttribute("version"))
                    reporter.ReportWarning(Resources.ImportWarning_ContentHeader_VersionIgnored);
                // The modification time is optional and is checked only when present.
                if (contentHeader.HasAttribute("modificationDateTime") && !IsDateTime(contentHeader.GetAttribute("modificationDateTime")))
                    reporter.ReportError(Resources.ImportError_ModificationDateTimeMalformed);
            }
        }

        private static bool IsDateTime(string stValue)
        {
            try
            {
                // Parses as an XML schema dateTime and keeps any offset or kind given; unparsable
                // text throws FormatException, which means false.
                XmlConvert.ToDateTime(stValue, XmlDateTimeSerializationMode.RoundtripKind);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static IEnumerable<XmlElement> Children(XmlElement parent, string stName)
        {
            if (parent == null)
                yield break;
            foreach (XmlNode child in parent.ChildNodes)
                if (child is XmlElement && child.Name == stName)
                    yield return (XmlElement)child;
        }

        /// <summary>Builds an import object; one the element does not make is reported with its reason.</summary>
        private static void Add(List<IPLCopenXMLImportObject> objects, Func<IPLCopenXMLImportObject> create, IPLCopenXMLImportReporter reporter)
        {
            try
            {
                // Construction runs inside the try through the factory, so a constructor's schema
                // exception is reported and only that element is left out.
                objects.Add(create());
            }
            catch (XmlSchemaException ex)
            {
                reporter.ReportError(ex.Message);
            }
        }
    }
}
