/*
 * Describes a configuration element and imports it through a device importer instead of creating
 * an object itself. The constructor collects direct resource elements, plus nested configurations
 * listed under addData, as children. It also picks the device importer from an addData Device or
 * ExplicitConnector entry. Import delegates creation to that importer and, on success, reads the
 * created object back to apply customer addData to it. Configurations sort among themselves by the
 * index given at construction.
 */
using System;
using System.Xml;


using _3S.ElreVia.Utilities;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;

using _3S.ElreVia.DeviceObject;


using _3S.ElreVia.CFCObject;
using _3S.ElreVia.SFCObject;
using _3S.ElreVia.ActionObject;


namespace PELTELOR.ElreVia.PLCopenXML
{
    internal class ConfigurationPLCopenXMLImportObject : AbstractPLCopenXMLImportObject, IPLCopenXMLConfigImportObject
    {
        private string _stName;
        private int _index;
        private IPLCopenXMLImportObject[] _children;

        /// <summary>
        /// Without a device importer no parent is accepted, so the configuration cannot be placed
        /// anywhere.
        /// </summary>
        public override bool AcceptsParentObject(IObject parentObject)
        {
            return PLCopenDeviceImporter != null && PLCopenDeviceImporter.AcceptsParentObject(parentObject);
        }

        IPLCopenDeviceImporter importer = null;
        public IPLCopenDeviceImporter PLCopenDeviceImporter
        {
            get { return importer; }
            set { importer = value; }
        }

        /// <summary>
        /// Starts as true; a caller can clear it through MarkedForImport.
        /// </summary>
        bool _MarkedForImport = true;
        public bool MarkedForImport
        {
            get { return _MarkedForImport; }
            set { _MarkedForImport = value; }
        }


        internal ConfigurationPLCopenXMLImportObject(IPLCopenXMLImportObject parent, int index, XmlElement rootElement)
            : base(parent, rootElement)
        {
            // Position among sibling configurations; CompareTo sorts by it, and it is passed on to
            // the device importer.
            _index = index;
            if (!rootElement.HasAttribute("name"))
                throw new System.Xml.Schema.XmlSchemaException(PELTELOR.ElreVia.PLCopenXML.Properties.Resources.ImportError_Configuration_NameMissing);

            _stName = rootElement.GetAttribute("name");

            //    Configuration objects may have sub objects: resources
            LList<IPLCopenXMLImportObject> lstSubObject = new LList<IPLCopenXMLImportObject>();

            // Resources are taken only from direct child elements named resource, in document
            // order.
            foreach (XmlNode node in rootElement.ChildNodes)
                if (node is XmlElement && node.Name == "resource")
                    lstSubObject.Add(new ResourcePLCopenXMLImportObject(this, (XmlElement)node));
            XmlElement xmlAddData = rootElement["addData"];
            if (xmlAddData != null)
                foreach (XmlNode o in xmlAddData.ChildNodes)
                {
                    // Only data entries are considered, and each one is dispatched by its name
                    // attribute.
                    if (o.Name != "data")
                        continue;
                    string prop = o.Attributes["name"].Value;
                    if (prop == "Device")
                    {
                        // The first Device child is handed to the factory. If there is none, an
                        // importer is still created with a null node, so the configuration stays
                        // importable. Later data entries may replace the importer, so the last
                        // matching entry wins.
                        IPLCopenDeviceImporterFactory fact = GetImporterFactory();
                        foreach (XmlNode child in o.ChildNodes)
                            if (child.Name == "Device")
                            {
                                importer = fact.CreateImporter(this, index, child);
                                break;
                            }
                        if (importer == null)
                            importer = fact.CreateImporter(this, index, null);

                    }
                    else if (prop == "ExplicitConnector")
                    {
                        // Unlike Device, this entry replaces the importer only when an
                        // ExplicitConnector child is actually present.
                        foreach (XmlNode child in o.ChildNodes)
                            if (child.Name == "ExplicitConnector")
                            {
                                IPLCopenDeviceImporterFactory fact = GetImporterFactory();
                                importer = fact.CreateImporter(this, index, child); break;
                            }
                    }

					else if (prop == "configurations")
	                {
                    XmlElement ordInstXml = o["configurations"];
                    if (ordInstXml != null)
                    {
                        // Nested configurations are numbered from zero within this list,
                        // independent of this object's own index. Three element children get 0, 1
                        // and 2, whatever their element names.
                        int i = 0;
                        foreach (XmlNode childNode in ordInstXml.ChildNodes)
                            if (childNode is XmlElement)
                            {
                                ConfigurationPLCopenXMLImportObject child = new ConfigurationPLCopenXMLImportObject(this, i++, childNode as XmlElement);
                                lstSubObject.Add(child);
                            }
                    }
					}
                }
            // Resources come first, then nested configurations, each group in the order found.
            _children = lstSubObject.ToArray();

        }

        static IPLCopenDeviceImporterFactory GetImporterFactory()
        {
            // Each call asks the environment for a fresh factory.
            return APEnvironment.CreatePLCopenDeviceExporterFactoryNew();
        }

        #region properties

        public override IPLCopenXMLImportObject[] Children
        {
            get { return _children; }
        }

        public override PLCopenXMLObjectType Type
        {
            get { return PLCopenXMLObjectType.Configuration; }
        }

        public override string Name
        {
            get { return _stName; }
        }

        #endregion

        #region methods

        public override Guid Import(int nProjectHandle, Guid parentGuid, IPLCopenXMLImportReporter reporter)
        {
            // Returns Guid.Empty when there is no importer or when the importer creates nothing.
            // Customer addData is applied only after a successful import.
            if (importer != null)
            {
                Guid child = importer.Import(nProjectHandle, parentGuid, reporter);
                if (child != Guid.Empty)
                {
                    //      from AbstractPLCopenXMLImportObject
                    IMetaObject m = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, child);

                    //            AddData Read
                    ReadCustomerAddData(RootElement["addData"], m.Object, PLCopenXMLObjectType.Configuration, reporter);

                    return child;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns the first fixedIndex attribute that parses as an integer, otherwise -1. For
        /// example, fixedIndex="3" gives 3, while "x" does not parse and gives -1.
        /// </summary>
        private int GetFixedIndex(XmlNode deviceNode)
        {
            if (deviceNode.Attributes != null)
            {
                foreach (XmlAttribute attribute in deviceNode.Attributes)
                {
                    if (attribute.Name == "fixedIndex")
                    {
                        int fixedIndex = 0;
                        if (int.TryParse(attribute.Value, out fixedIndex))
                            return fixedIndex;
                    }
                }

            }
            return -1;
        }

        internal static Guid[] GetOrderedSubGuids(IMetaObject meta)
        {
            // Each sub object Guid is stored at the position its parent reports through
            // GetChildIndex; subs A and B with indices 1 and 0 give [B, A]. If the object has no
            // ordering, the array keeps its length but holds only Guid.Empty entries.
            Guid[] orig = meta.SubObjectGuids;
            Guid[] newGuids = new Guid[orig.Length];
            IOrderedSubObjects order = meta.Object as IOrderedSubObjects;
            if (order != null)
            {
                foreach (Guid objId in orig)
                {
                    int index = order.GetChildIndex(objId);
                    newGuids[index] = objId;
                }
            }
            return newGuids;
        }

        private XmlNode GetDeviceNode()
        {
            // Only an element named configuration is searched. The result is the first Device
            // child found under a data entry named Device, or null.
            if (RootElement.Name == "configuration")
            {
                XmlElement xmlAddDataInCfg = RootElement["addData"];
                if (xmlAddDataInCfg != null)
                    foreach (XmlNode o in xmlAddDataInCfg.ChildNodes)
                        if (o.Name == "data" && o.Attributes["name"].Value == "Device")
                            foreach (XmlNode child in o.ChildNodes)
                                if (child.Name == "Device")
                                    return child;
            }
            return null;
        }

        protected override IObjectFactory ObjectFactory
        {
            get { return s_objectFactory; }
        }
        /// <summary>
        /// Resolved once at type initialization and shared by all instances.
        /// </summary>
        private static IObjectFactory s_objectFactory = APEnvironment.ObjectMgr.ObjectFactoryManager.GetFactory(
                new Guid("{84d12aa5-3225-473b-9df6-18af40889bdf}"));

        public override int CompareTo(IPLCopenXMLImportObject other)
        {
            // Two configurations compare by index, so 0 sorts before 1; any other pairing falls
            // back to the base ordering.
            if (other is ConfigurationPLCopenXMLImportObject)   // configurations are sorted by their index
                return this._index.CompareTo(((ConfigurationPLCopenXMLImportObject)other)._index);
            else
                return base.CompareTo(other);
        }
        #endregion
    }



}
