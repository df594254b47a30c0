/*
 * Converts a ladder diagram body between a PLCopen XML element list and an NWL implementation
 * object, in both directions. On import, the XmlElement constructor turns each known child element
 * into a graphical object and registers it with the unique id generator, which is bound to the
 * shared _objects list; Build then walks those objects from the left power rail into NWL networks.
 * On export, the implementation-object constructor creates the left power rail, then per network a
 * comment, an optional label and a title vendor element plus the objects visited from its trees,
 * and finally a right power rail wired to the open ends. Dump writes the collected objects as an
 * LD element, and IsBoolean and IsWired cache type-provider answers for the visitors.
 */
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.NWLObject;
using _3S.ElreVia.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// This class is used for a LD POU.
    /// </summary>
    internal class LD :  IGraphicalLanguage
    {
        /// <summary>
        /// Set only by the export constructor, so it stays null for an instance created from XML.
        /// </summary>
        internal INWLImplementationObject _implObj;
        /// <summary>
        /// Set only by the import constructor, so OwnerObject returns null for an instance created
        /// for export.
        /// </summary>
        IObject _ownerObject = null;
        /// <summary>
        /// Handed to the id generator by reference; Dump, Build, Objects and IsStart read this list
        /// directly, while objects are registered through UniqueIdGenerator.
        /// </summary>
        List<GraphicalObjectBase> _objects = new List<GraphicalObjectBase>();
        /// <summary>
        /// Created on first read of UniqueIdGenerator; direct uses of the field depend on the
        /// property having been read earlier in the same call path.
        /// </summary>
        private Ladder.UniqueIdGenerator uniqueIdGenerator;
        /// <summary>
        /// Created on first read of NetworkSorter.
        /// </summary>
        private Ladder.NetworkSorter _networkSorter;

        /// <summary>Generator for unique ids for graphical objects.</summary>
        public Ladder.UniqueIdGenerator UniqueIdGenerator
        {
            get
            {
                if (uniqueIdGenerator == null)
                {
                    // The ref argument is this instance's _objects field, which ties the generator
                    // to the list read by Dump and Build.
                    uniqueIdGenerator = new Ladder.UniqueIdGenerator(ref _objects);
                }
                return uniqueIdGenerator;
            }
        }

        /// <summary>Polishes up a network.</summary>
        public Ladder.NetworkSorter NetworkSorter
        {
            get
            {
                if (_networkSorter == null)
                {
                    _networkSorter = new Ladder.NetworkSorter();
                } 
                return _networkSorter;
            }
        }

        internal List<ulong> reservedLocalIdList = new List<ulong>();

        /// <summary>
        /// Created by APEnvironment in both constructors but initialized with a project and object
        /// only on export; when it is null, IsBoolean and IsWired answer false.
        /// </summary>
        INWLTypeProvider _typeProvider;
        /// <summary>
        /// Caches the results of IsBoolean keyed by operand id; IsWired results are kept in a
        /// separate map keyed by box id.
        /// </summary>
        LDictionary<long, bool> _booleanOrWired;
        /// <summary>
        /// Keyed by box id; boxes with id -1 are never stored, so they are queried each time.
        /// </summary>
        LDictionary<long, bool> _wired = new LDictionary<long, bool>();

        
        internal LD(XmlElement element, IObject owningObject, IPLCopenXMLImportReporter reporter)
        {
            // Import path: any null argument throws before any element is read.
            if (element == null)
                throw new ArgumentNullException("element");
            if (reporter == null)
                throw new ArgumentNullException("reporter");
            if (owningObject == null)
                throw new ArgumentNullException("owningObject");
            _ownerObject = owningObject;
            _booleanOrWired = new LDictionary<long, bool>();
            _typeProvider = APEnvironment.CreateTypeProvider();

            //fill LD with graphical objects

            foreach (XmlNode childNode in element.ChildNodes)
            {
                // Non-element children such as whitespace text or XML comments are skipped without
                // a report.
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    GraphicalObjectBase gob = null;
                    switch (childNode.Name)
                    {
                        //Common Elements
                        case "comment": gob = new Comment((XmlElement)childNode, reporter, false); break;
                        case "error": gob = new Error((XmlElement)childNode, reporter, false); break;
                        case "connector": gob = new Connector((XmlElement)childNode, reporter, false); break;
                        case "continuation": gob = new Continuation((XmlElement)childNode, reporter, false); break;
                        case "actionBlock": gob = new ActionBlock((XmlElement)childNode, reporter, false); break;
                        case "vendorElement": gob = new VendorElement((XmlElement)childNode, reporter, false); break;
                        //FB
                        case "block": gob = new Block((XmlElement)childNode, reporter, false); break;
                        //Data Input/Output
                        case "inVariable": gob = new InVariable((XmlElement)childNode, reporter, false); break;
                        case "outVariable": gob = new OutVariable((XmlElement)childNode, reporter, false); break;
                        case "inOutVariable": gob = new InOutVariable((XmlElement)childNode, reporter, false); break;
                        //Program Control Elements
                        case "label": gob = new Label((XmlElement)childNode, reporter, false); break;
                        case "jump": gob = new Jump((XmlElement)childNode, reporter, false); break;
                        case "return": gob = new Return((XmlElement)childNode, reporter, false); break;
                        //LD
                        case "coil": gob = new Coil((XmlElement)childNode, reporter, false); break;
                        case "contact": gob = new Contact((XmlElement)childNode, reporter, false); break;
                        case "leftPowerRail": gob = new LeftPowerRail((XmlElement)childNode, reporter, false); break;
                        case "rightPowerRail": gob = new RightPowerRail((XmlElement)childNode, reporter, false); break;
                        // Unknown element names are reported and leave gob null, so the element is
                        // dropped and the import goes on with the next child.
                        default:
                            reporter.ReportError(string.Format(PLCopenXML.Properties.Resources.LD_LD_Unknown__LD__element____0, childNode.Name));
                            break;
                    }

                    if (gob != null)
                    {
                        // The first object with a given localId wins; if two contacts both carry
                        // localId 5, the second is reported and not registered.
                        if (!UniqueIdGenerator.ContainsKey(gob.LocalId))
                        {
                            UniqueIdGenerator.Add(gob);
                        }
                        else
                        {
                            reporter.ReportError(String.Format(PLCopenXML.Properties.Resources.ImportError_LocalIdNotUnique, gob.LocalId));
                        }
                    }
                }
            }
        }

        internal LD(INWLImplementationObject implObj, IPLCopenXMLExportReporter reporter)
        {
            // Export path: the left rail is added first, network contents next, and the right rail
            // last, after every terminal object is known.
            if (implObj == null)
                throw new ArgumentNullException("implObj");
            if (reporter == null)
                throw new ArgumentNullException("reporter");
            _implObj = implObj;

            // Both values are passed to the type provider, to every add-data provider and to error
            // reports.
            int projectHandle = implObj.OwnerObject.MetaObject.ProjectHandle;
            Guid objGuid = implObj.OwnerObject.MetaObject.ObjectGuid;

            _booleanOrWired = new LDictionary<long, bool>();
            _typeProvider = APEnvironment.CreateTypeProvider();

            if (_typeProvider != null)
                _typeProvider.Initialize(projectHandle, objGuid);


            // One visitor serves all networks: Initialize resets it per network and ResetTopLevel
            // per tree.
            Ladder.ExportVisitor visitor = new Ladder.ExportVisitor(this, reporter);

            {//build left power rail
                // The left rail takes a reserved id rather than the next free one, which is the id
                // Build looks up on import.
                var addData = GetAddData("leftPowerRail", null, "leftPowerRail", projectHandle, objGuid, reporter);

                var leftPowerRail = new LeftPowerRail(
                    null, 
                    addData, 
                    null, 
                    Ladder.Common.ReservedIdLeftPowerRail, 
                    0m, 
                    0m,
                    null,
                    0,
                    null,
                    new ConnectionPointOut(null,null,null,null,"none",false));

                UniqueIdGenerator.Add(leftPowerRail);
            }

            if (implObj.NetworkList != null)
            {
                //build networks in an internal representation
                foreach (var network in implObj.NetworkList)
                {
                    visitor.Initialize();

                    // Outcommented networks are skipped entirely: no comment, label, title or tree
                    // objects are exported for them.
                    if (network.OutCommented == false)
                    {
                        // Both branches add a comment object, so every exported network starts
                        // with one; an empty comment yields one with empty text.
                        if (!string.IsNullOrEmpty(network.Comment))
                        {
                            ulong localId = UniqueIdGenerator.GetNextLocalId();

                            var addData = GetAddData(network.Comment, null, "comment", projectHandle, objGuid, reporter);

                            var comment = new Comment(null, addData, null, localId, 0, 0, null,network.Comment);

                            UniqueIdGenerator.Add(comment);
                        }
                        else
                        {
                            ulong localId = UniqueIdGenerator.GetNextLocalId();

                            var addData = GetAddData(network.Comment, null, "comment", projectHandle, objGuid, reporter);

                            var comment = new Comment(null, addData, null, localId, 0, 0, null, string.Empty);

                            UniqueIdGenerator.Add(comment);
                        }

                        // A label object is created only for a non-empty network label.
                        if (!string.IsNullOrEmpty(network.Label))
                        {
                            ulong localId = UniqueIdGenerator.GetNextLocalId();

                            var addData = GetAddData(network.Label, null, "label", projectHandle, objGuid, reporter);

                            var label = new Label(null, addData, null, localId, 0, 0, null, 0,network.Label);

                            UniqueIdGenerator.Add(label);
                        }

                        string title = network.Title;
                        // A null title becomes empty so the vendor element always receives a
                        // string.
                        if (string.IsNullOrEmpty(network.Title))
                        {
                            title = string.Empty;
                        }

                        // The network title travels as a vendor element marked by an ElementType
                        // add-data document whose content is networktitle.
                        var addAttributes = new LDictionary<string, XmlDocument>();
                        var elementTypeDoc = new XmlDocument();
                        elementTypeDoc.AppendChild(elementTypeDoc.CreateElement("ElementType"));
                        elementTypeDoc.DocumentElement.InnerXml = "networktitle";

                        addAttributes["http://www.3s-software.com/plcopenxml/fbdelementtype"] = elementTypeDoc;


                        var vendorAddData = GetAddData(title, addAttributes, "vendorElement", projectHandle, objGuid, reporter);

                        // The field is already set here because UniqueIdGenerator was read when
                        // the left rail was added.
                        var networkvendorElement = new VendorElement(null, vendorAddData, title, uniqueIdGenerator.GetNextLocalId(), 0, 0, null, 0, null, null, null);

                        UniqueIdGenerator.Add(networkvendorElement);
                        
                        // Checks all trees first, so a network with any null tree exports none of
                        // its trees, only its comment, label and title objects.
                        bool nullTreeFound = false;
                        for (int i = 0; i < network.NetworkItemCount; i++)
                        {
                            if (network.GetTree(i) == null) { nullTreeFound = true; break; }
                        }

                        if (!nullTreeFound)
                        {
                            for (int i = 0; i < network.NetworkItemCount; i++)
                            {
                                var tree = network.GetTree(i);
                                visitor.ResetTopLevel();
                                tree.Visit(visitor);
                            }
                        }
                        else
                        {
                            string message = string.Format(
                                PLCopenXML.Properties.Resources.ExportError_NWL_CorruptedNetwork,
                                Array.IndexOf(implObj.NetworkList, network) + 1);

                            reporter.ReportError(projectHandle, objGuid, message);
                        }
                    }
                }

                // Terminal objects that are not coils, jumps, returns, output variables, comments
                // or labels get a connection to the right rail; those with a branch id of zero or
                // less get none.
                List<Connection> connections = new List<Connection>();
                foreach (GraphicalObjectBase gob in _objects)
                {
                    if (gob.IsTerminal(this)
                        && !(gob is Coil)
                        && !(gob is Jump)
                        && !(gob is Return)
                        && !(gob is OutVariable)
                        && !(gob is Comment)
                        && !(gob is Label)
                        )
                    {
                        long branchId = uniqueIdGenerator.GetBranchId(gob);
                        if (branchId > 0)
                        {
                            Dictionary<string, System.Xml.XmlDocument> dictBranchId = new Dictionary<string, System.Xml.XmlDocument>();
                            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                            doc.AppendChild(doc.CreateElement("BranchId"));
                            // Invariant culture keeps the id digits independent of the current
                            // locale.
                            doc.DocumentElement.InnerXml = branchId.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            dictBranchId[Ladder.Common.DataNameBranchId] = doc;

                            // The connection refers to the terminal object's localId and carries
                            // its branch id as add data under the BranchId data name.
                            Connection c = new Connection(null, new AddData(dictBranchId), null, gob.LocalId, string.Empty);
                            connections.Add(c);
                        }
                    }
                }

                Connections conns = new Connections(connections);
                ConnectionPointIn connPointIn = new ConnectionPointIn(null, conns, null, null);

                var addData2 = GetAddData("rightPowerRail", null, "rightPowerRail", projectHandle, objGuid, reporter);

                // The right rail also takes a reserved id, and its single input holds every
                // connection collected above.
                RightPowerRail rightPowerRail = new RightPowerRail(
                    null, 
                    addData2,
                    null, 
                    Ladder.Common.ReservedIdRightPowerRail,
                    0m, 0m,
                    null,
                    connPointIn);

                uniqueIdGenerator.Add(rightPowerRail);

            }
        }

        public IObject OwnerObject
        {
            get { return _ownerObject; }
        }

        /// <summary>
        /// Starts from the given dictionary or an empty one, then asks each registered add-data
        /// provider for data on the element kind and item; stItem is the rail name, comment, label
        /// or title text, and entries with null content are skipped.
        /// </summary>
        private AddData GetAddData(string stItem, LDictionary<string, XmlDocument> addData, string stElement, int nProjectHandle, Guid objGuid, IPLCopenXMLExportReporter reporter)
        {
            AddData ad;
            if (addData == null)
            {
                ad = new AddData(new LDictionary<string, XmlDocument>());
            }
            else
            {
                ad = new AddData(addData);
            }

            foreach (var provider in APEnvironment.PLCopenXMLAddDataProviders)
            {
                // Providers are queried in enumeration order; a provider returning null adds
                // nothing.
                IData[] addDataObjects = provider.GetAddDataObjectLDBody(
                    stElement, nProjectHandle, objGuid, stItem, reporter);

                if (addDataObjects != null)
                {
                    foreach (var add in addDataObjects)
                    {
                        if (add.Content != null)
                        {
                            ad.AddNewData(add.Name, add.HandleUnknown, add.Content);
                        }
                    }
                }
            }

            return ad;
        }

        /// <summary>
        /// Converts the intermediate representation to an INWLImplementationObject.
        /// </summary>
        /// <param name="implObj">Implementation Object for a grahpical language (preferable Ld).</param>
        /// <param name="reporter">Import message reporter.</param>
        internal void Build(INWLImplementationObject implObj, IPLCopenXMLImportReporter reporter)
        {
            if (implObj == null)
                throw new ArgumentNullException("implObj");
            if (reporter == null)
                throw new ArgumentNullException("reporter");

            // The imported body is shown in Ld view.
            implObj.DefaultViewMode = "Ld";

            // The visitor gets the live object list, so its processing state refers to the same
            // objects this class holds.
            Ladder.ImportVisitor importVisitor = new Ladder.ImportVisitor(implObj,this, Objects);

            // Sub-tree preparation must happen before any network is created.
            importVisitor.PrepareSubTreeGobs();
            
            // First throws if no object has the reserved left rail id, so an import without that
            // left rail cannot be built.
            GraphicalObjectBase powerRail = _objects.Where(x => x.LocalId == Ladder.Common.ReservedIdLeftPowerRail).First<GraphicalObjectBase>();
            
            bool bProcessed;

            // Each pass creates a network from the left rail; looping stops at the first pass that
            // lowers the unprocessed count no further. With 10 unprocessed, a pass leaving 6
            // repeats; a pass leaving 6 again ends the loop, and that last pass still called
            // CreateNetwork and used up a local id.
            do
            {
                ulong newNetworkLocalId = UniqueIdGenerator.GetNextLocalId();

                int iCountNotProcessed = importVisitor.GetUnProcessedElements(_objects).Count;

                importVisitor.CreateNetwork(newNetworkLocalId, powerRail, false);

                int iCountNotProcessedNew = importVisitor.GetUnProcessedElements(_objects).Count;

                bProcessed = (iCountNotProcessedNew < iCountNotProcessed);

            } while (bProcessed);

            //networks with function blocks are created after the main LD network passed
            List<GraphicalObjectBase> lst = importVisitor.GetUnProcessedElements(_objects);
            // ToList materializes the filter before networks are created; a block that fails
            // IsStart gets no network of its own here.
            foreach (GraphicalObjectBase gob in lst.Where(x => x is Block).ToList())
            {
                if (IsStart(gob) == true)
                { 
                    ulong newNetworkLocalId = UniqueIdGenerator.GetNextLocalId();
                    importVisitor.CreateNetwork(newNetworkLocalId, gob, true);

                    // New networks are created at the end and then moved to the index the visitor
                    // computes for them.
                    int newIndex = importVisitor.CalculateNetworkInsertionIndex(newNetworkLocalId);
                    importVisitor.MoveNetworkToIndex(newIndex, newNetworkLocalId);
                }
            }

            //networks with output variables are created after the main LD network passed
            foreach (GraphicalObjectBase gob in lst.Where(x => x is OutVariable).ToList())
            {
                ulong newNetworkLocalId = uniqueIdGenerator.GetNextLocalId();
                importVisitor.CreateNetwork(newNetworkLocalId, gob, true);

                int newIndex = importVisitor.CalculateNetworkInsertionIndex(newNetworkLocalId);
                importVisitor.MoveNetworkToIndex(newIndex, newNetworkLocalId);
            }

            // Comments, titles and labels are applied only after all networks exist.
            importVisitor.SetCommentTitleAndLabel();
            importVisitor.SetLabel();

            // Each network has its trees visited by a fresh remover, skipping null trees, and is
            // then removed and reinserted at the same index.
            for (int localNetworkIndex = 0; localNetworkIndex < implObj.NetworkList.Length; localNetworkIndex++)
            {
                var remover = new NWLUnnecessaryParameterNamesRemover();
                var network = implObj.GetNetwork(localNetworkIndex);
                for (int networkItemIndex = 0; networkItemIndex < network.NetworkItemCount; networkItemIndex++)
                {
                    var tree = network.GetTree(networkItemIndex);
                    if (tree == null) continue;
                    tree.Visit(remover);
                }
                implObj.RemoveNetwork(localNetworkIndex);
                implObj.InsertNetwork(localNetworkIndex, network);
            }
        }

        /// <summary>
        /// Detects if this network item is an EN or if the operator has an EN as an input.
        /// </summary>
        static internal bool GetEnByPropertyOrParam(IBoxTreeBox ibtb)
        {
            // A non-null En on IBoxTreeBox5 decides; otherwise the first input must be named
            // exactly EN, so no inputs or a lower-case en gives false.
            if (ibtb is IBoxTreeBox5)
            {
                // First try to get the EN flag from the property. If it is empty then fall back to reading the parameter.
                if ((ibtb as IBoxTreeBox5).En != null) { return (ibtb as IBoxTreeBox5).En.Value; }
            }

            string[] inputParamNames = ibtb.InputParams.Names;
            return inputParamNames.Length >= 1 && inputParamNames[0] == "EN";
        }

        /// <summary>
        /// Detects if this network item is an ENO or if the operator has an ENO as an output.
        /// </summary>
        static internal bool GetEnoByPropertyOrParam(IBoxTreeBox ibtb)
        {
            // Same rule as for EN: a non-null Eno decides, otherwise only a first output named
            // exactly ENO counts.
            if (ibtb is IBoxTreeBox5)
            {
                if ((ibtb as IBoxTreeBox5).Eno != null) { return (ibtb as IBoxTreeBox5).Eno.Value; }
            }

            string[] outParamNames = ibtb.OutputParams.Names;
            return outParamNames.Length >= 1 && outParamNames[0] == "ENO";
        }

        /// <summary>Writes the ld implementation into Xml snippet</summary>
        /// <param name="writer">Xml writer</param>
        internal void Dump(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            //do not change the order of write operations!
            writer.WriteStartElement("LD");

            ulong iNextId = UniqueIdGenerator.GetNextLocalId();

            // Objects are written in _objects list order.
            foreach (GraphicalObjectBase gob in this._objects)
            {
                gob.Dump(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>Gets a graphical object by local id.</summary>
        public GraphicalObjectBase this[ulong nLocalId]
        {
            get
            {
                // Lookup goes through the generator; a missing id yields whatever the generator
                // returns for it.
                return UniqueIdGenerator.Get(nLocalId);
            }
        }

        /// <summary>Returns all graphical objects of a POU.</summary>
        public IEnumerable<GraphicalObjectBase> GetAllObjects()
        {
            // Reads through the generator, while Objects returns the list itself.
            return UniqueIdGenerator.GetAllObjects();
        }

        /// <summary>
        /// Checks if an operand is of type BOOL.
        /// </summary>
        public bool IsBoolean(IOperand operand, TypeHandlingMode mode)
        {
            // The first call per operand id asks the type provider and caches the answer; later
            // calls with that id return the cached value. Id -1 is never cached, and with no
            // provider false is returned and, for other ids, cached.
            Debug.Assert(operand != null);
            bool isBool = false;
            //lookup result first
            if (!this._booleanOrWired.TryGetValue(operand.Id, out isBool))
            {
                //now do the work
                if (_typeProvider != null)
                {
                    isBool = _typeProvider.IsBoolean(operand, mode);
                }
                //store result for reuse
                if (operand.Id != -1)
                {
                    this._booleanOrWired[operand.Id] = isBool;
                }
            }
            return isBool;
        }

        /// <summary>
        /// Is a card box wired with another card box left of it?
        /// </summary>
        /// <param name="ibtb"></param>
        /// <param name="mode">Should we look at compatibility mode?</param>
        /// <returns></returns>
        public bool IsWired(IBoxTreeBox ibtb, TypeHandlingMode mode)
        {
            // Follows the same cache rule as IsBoolean but uses _wired keyed by box id, so box ids
            // and operand ids never collide.
            Debug.Assert(ibtb != null);
            bool wired = false;
            //lookup result first
            if (!this._wired.TryGetValue(ibtb.Id, out wired))
            {
                //now do the work
                if (_typeProvider != null)
                {
                    wired = _typeProvider.Wired(ibtb, NWLDisplayMode.InChosenMode, mode, true, null);
                }
                //store result for reuse
                if (ibtb.Id != -1)
                {
                    this._wired[ibtb.Id] = wired;
                }
            }
            return wired;
        }

        /// <summary>
        /// Detects if an OR operator is somehow connected (outputs to inputs)
        /// </summary>
        /// <param name="ibtb"></param>
        /// <param name="mode">Should we look at compatibility mode?</param>
        public bool IsWiredOr(IBoxTreeBox ibtb, TypeHandlingMode mode)
        {
            Debug.Assert(ibtb != null);
            // IsWired runs first and caches its result even when the box is not an OR; the type
            // compare ignores case and surrounding blanks, so " or " matches.
            if (   IsWired(ibtb, mode)
                && ibtb.BoxType.ToUpperInvariant().Trim() == "OR")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Detects if an AND operator is somehow connected (outputs to inputs)
        /// </summary>
        /// <param name="ibtb"></param>
        /// <param name="mode">Should we look at compatibility mode?</param>
        public bool IsWiredAnd(IBoxTreeBox ibtb, TypeHandlingMode mode)
        {
            Debug.Assert(ibtb != null);
            // Same check as IsWiredOr, but for AND boxes.
            if (IsWired(ibtb, mode) &&
                ibtb.BoxType.ToUpperInvariant().Trim() == "AND")
            {
                return true;
            }
            return false;
        }

        /// <summary>Returns all graphical objects of a Ladder body.</summary>
        public List<GraphicalObjectBase> Objects
        {
            get
            {
                // Returns the live list, not a copy; callers that change it change this body.
                return this._objects;
            }
        }

        /// <summary>
        /// Determines, if a GOB is a start-gob (means, a gob with no incoming connections)
        /// </summary>
        /// <param name="gob">the gob</param>
        /// <returns>true, if the gob is a start-gob, otherwise false
        /// </returns>
        public bool IsStart(GraphicalObjectBase gob)
        {
            // Only the first input connection is examined: no input means a start object, and so
            // does an input whose source is an InVariable.
            Connection conn = gob.GetInputConnections().FirstOrDefault();
            if (conn == null)
            {
                return true;
            }
            var predecessorGob = this._objects.Where(x => x.LocalId == conn.RefLocalId).FirstOrDefault();
            // A referenced id that matches no object gives null here, which counts as not a start
            // object.
            return predecessorGob is InVariable;
        }
    }
}
