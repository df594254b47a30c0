/*
 * Collects the variables that a visual object's generated code needs and turns them into VarInfo
 * declarations. These cover pointer-node instances, dynamic arrays, referenced visualizations,
 * string constants, complex-element initializers, multiple-usage instances and child-interface
 * arrays of nested elements. Callers first fill the list through the Add methods, each handing off
 * to one nested table that records an entry, asks this object's UniqueName for a variable name and
 * remembers which node owns the entry. Afterwards the accessors map a node back to its generated
 * name, and GetDeclarations emits every table's declarations in a fixed order. The tables shown
 * here all share this object as name provider.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using System.Text;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElement;
using System.Diagnostics;
namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
    /// <summary>
    /// stores all information for static declarations necessary for code generation
    /// </summary>
    internal abstract class DynamicInstancesList_Base : IUniqueNameProvider
    {
		#region Nested Classes

        /// <summary>
        /// store informations for PointerNodes
        /// </summary>
        protected class PointerNodeEntry
        {
            /// <summary>
            /// Slot of this pointer node inside the shared variable of its type: 0 for the first
            /// node of a type, 1 for the second, and so on.
            /// </summary>
            public int index        = 0;
            /// <summary>
            /// Type text the node was registered with; it is also the key of the TypeEntryTable
            /// entry.
            /// </summary>
            public string type      = string.Empty;
        }

        /// <summary>
        /// table class to store and get information for PointerNodes
        /// </summary>
        protected class PointerNodeTable
        {
            /// <summary>
            /// Returns null for a node that was never registered. Setting appends the entry and
            /// maps the node to its list position. The assertion only runs in debug builds, so in
            /// release a repeated node gets a second entry and the dictionary then points at the
            /// newest one.
            /// </summary>
            public PointerNodeEntry this[IPointerTypeNode node]
            {
                get 
                {
                    if (false == _dictEntries.ContainsKey(node)) return null;
                    int idx = _dictEntries[node];
                    Debug.Assert(idx < _entries.Count);
                    return _entries[idx];
                }
                set 
                {
                    Debug.Assert(false == _dictEntries.ContainsKey(node));
                    
                    _entries.Add(value);
                    _dictEntries[node] = _entries.Count - 1;
                }
            }
            /// <summary>
            /// Entries in registration order; _dictEntries stores each node's position in this
            /// list.
            /// </summary>
            LList<PointerNodeEntry> _entries = new LList<PointerNodeEntry>();
            LDictionary<IPointerTypeNode, int> _dictEntries = 
                new LDictionary<IPointerTypeNode, int>();
        }

        /// <summary>
        /// stores the Informations of DynamicType-Nodes. If 3 Nodes of the same type are used, the 
        /// dereference to the second node uses the array entry [1] 
        /// </summary>
        protected class TypeEntry
        {
            /// <summary>
            /// Number of pointer nodes sharing this type. It starts at 1 because the entry is
            /// created together with the first such node.
            /// </summary>
            public int count        = 1;
            /// <summary>
            /// Generated variable name, drawn from the name provider when the type is first seen.
            /// </summary>
            public string name      = string.Empty;
            public string type      = string.Empty;
        }

        /// <summary>
        /// table class to store and get information for TypeEntries used for PointerNodes, etc
        /// </summary>
        protected class TypeEntryTable
        {
            IUniqueNameProvider _namesProv;
            LList<TypeEntry> _entries = new LList<TypeEntry>();
            LDictionary<string, int> _dictEntries = new LDictionary<string, int>();

            public TypeEntryTable(IUniqueNameProvider nameprov)
            {
                _namesProv = nameprov;
            }

            /// <summary>
            /// Returns the entry for a type text, or null if no pointer node has used that type
            /// yet.
            /// </summary>
            public TypeEntry this[string type]
            {
                get 
                {
                    if (false == _dictEntries.ContainsKey(type)) return null;
                    int i = _dictEntries[type];
                    Debug.Assert(_entries.Count > i);
                    return _entries[i];
                }
            }

            /// <summary>
            /// Hands out a slot for one more pointer node of the given type. The first request
            /// creates a TypeEntry with count 1 and a fresh name, and the returned entry keeps its
            /// default index 0. Each later request raises count and returns index count - 1, so
            /// three nodes of type T get indices 0, 1 and 2 and leave count at 3.
            /// </summary>
            public PointerNodeEntry GetPointerNodeEntry(string type)
            {
                PointerNodeEntry entry = new PointerNodeEntry();
                entry.type = type;
                TypeEntry tentry = this[type];
                if (null != tentry)
                {
                    // Type already in dict, we only need to refer to it
                    // and count up the structure array size for declaration
                    tentry.count++;
                    entry.index = tentry.count -1;
                }
                else
                {
                    // new simple type entry
                    tentry = new TypeEntry();
                    tentry.name = _namesProv.UniqueName;
                    tentry.type = type;
                    _entries.Add(tentry);
                    _dictEntries[type] = _entries.Count -1;
                }

                return entry;
            }

            /// <summary>
            /// Emits one input variable per distinct type, in the order the types were first seen.
            /// A type used once is declared plainly; otherwise it becomes an array sized to its
            /// node count, so three nodes of type T give ARRAY [0..2] OF T.
            /// </summary>
            public IEnumerable<VarInfo> GetDeclarations()
            {
                foreach (TypeEntry tentry in _entries)
                {
                    VarInfo info = VarInfo.Create();
                    if (tentry.count > 1)
                        info.type = String.Format("ARRAY [0..{0}] OF {1}", tentry.count - 1, tentry.type);
                    else
                        info.type = tentry.type;
                    info.name = tentry.name;
                    info.vartype = Operator.ModeIn;
                    yield return info;
                }
            }
        }

        /// <summary>
        /// store informations for DynamicArrayNodes
        /// </summary>
        class DynamicNodeEntry
        {
            /// <summary>
            /// Array length, taken from the dynamic array node's child count at registration.
            /// </summary>
            public int count        = 0; 
            public string type      = string.Empty;
            public string name      = string.Empty;
        }

        /// <summary>
        /// table class to store and get information for DynamicArrayNodes
        /// </summary>
        class DynamicNodeEntryTable
        {
            IUniqueNameProvider _namesProv;
            ILocalCodegenTypesMap _optTypesMap;
            LList<DynamicNodeEntry> _entries = new LList<DynamicNodeEntry>();
            LDictionary<IDynamicArrayNode, int> _dictEntries = new LDictionary<IDynamicArrayNode, int>();

            public DynamicNodeEntryTable(IUniqueNameProvider nameprov, ILocalCodegenTypesMap optTypesMap)
            {
                _namesProv = nameprov;
                _optTypesMap = optTypesMap;
            }

            /// <summary>
            /// Registers a dynamic array node; a node already known throws ArgumentException.
            /// Besides recording size, name and element type, it counts the configuration
            /// checkboxes that are switched on among the node's children. It then writes that count
            /// into the EffectiveDynamicArrayCount node of the given tree.
            /// </summary>
            public void AddNewEntry(IDynamicArrayNode node, ITypeNodeTree typeNodeTree)
            {
                Debug.Assert(false == _dictEntries.ContainsKey(node), "Hardcoded Breakpoint");
                if (_dictEntries.ContainsKey(node))
                    throw new ArgumentException("node");

                DynamicNodeEntry entry = new DynamicNodeEntry();
                // A node with 4 children is later declared as ARRAY [0..3].
                entry.count = ((ITypeNode)node).ChildCount;
                {
                        // Number of checkbox structures whose effective value is true; stays 0
                        // when none are found.
                        int countConfigCheckboxesActive = 0;
                        ITypeNode childNode = null;
                        IStructuredTypeNode structConfigCheckboxNode = null;
                        IBasicTypeNode boolDefaultNode = null;
                        bool foundConfigArray = false;
                        bool found = false;
                        int idx = 0;
                        bool isChecked = false;
                        int i;
                        bool defaultChecked = false;

                        // A child counts as a checkbox structure only when it is structured and
                        // its ConfigurationType attribute equals the exact text BOOL.
                        for (i = 0; i < ((ITypeNode)node).ChildCount; i++)
                        {
                            childNode = ((ITypeNode)node).GetChild(i);
                            if (childNode != null && childNode is IStructuredTypeNode
                                && (childNode).Attributes.HasAttribute("ConfigurationType")
                                && "BOOL".Equals((childNode).Attributes.GetAttributeValue("ConfigurationType"))) 
                            {
                                // check if optional default is preset
                                defaultChecked = false;
                                // The default text is lower-cased before comparing, so True or
                                // TRUE also select it; any other text or a missing attribute
                                // leaves the default false.
                                if ((childNode).Attributes.HasAttribute("ConfigurationDefault"))
                                {
                                    defaultChecked = "true".Equals((childNode).Attributes.GetAttributeValue("ConfigurationDefault").ToLowerInvariant());
                                }
                                foundConfigArray = true;
                                structConfigCheckboxNode = (IStructuredTypeNode)childNode;

                                // found and idx are reset for each checkbox structure and are
                                // reused afterwards for the tree search.
                                found = false;
                                idx = 0;

                                // Looks for the first basic child carrying AssignDest; that
                                // child's value decides whether the checkbox is on.
                                while (!found && idx < structConfigCheckboxNode.ChildCount)
                                {
                                    childNode = structConfigCheckboxNode.GetChild(idx);
                                    if (childNode != null && childNode is IBasicTypeNode
                                        && childNode.Attributes.HasAttribute("AssignDest"))
                                    {
                                        found = true;
                                        boolDefaultNode = (IBasicTypeNode)childNode;
                                    }
                                    else
                                    {
                                        idx++;
                                    }
                                }

                                if (found)
                                {
                                    isChecked = false;
                                    // A null value falls back to ConfigurationDefault, a Boolean
                                    // is used as is, and any other value type counts as unchecked.
                                    // Values true, null (default true) and false give a count of
                                    // 2.
                                    if (boolDefaultNode.Value == null)
                                    {
                                        isChecked = defaultChecked;
                                    }
                                    else if (boolDefaultNode.Value is Boolean)
                                    {
                                        isChecked = (Boolean)boolDefaultNode.Value;
                                    }
                                    if (isChecked)
                                    {
                                        countConfigCheckboxesActive++;
                                    }
                                }
                            }
                        }

                        // The count is written only when at least one checkbox structure was found
                        // and a tree was passed. Only the first basic node with
                        // EffectiveDynamicArrayCount receives it, and nothing is written if the
                        // tree has none.
                        if (foundConfigArray && null != typeNodeTree)
                        {
                            
                            ITypeNode[] nodes = typeNodeTree.TypeNodes;
                            if (nodes != null && nodes.Length > 0)
                            {
                                found = false;
                                idx = 0;
                                while (!found && idx < nodes.Length)
                                {
                                    if (nodes[idx].Attributes.HasAttribute("EffectiveDynamicArrayCount") &&
                                        nodes[idx] is IBasicTypeNode)
                                    {
                                        found = true;
                                        ((IBasicTypeNode)nodes[idx]).Value = countConfigCheckboxesActive;
                                    }
                                    else
                                    {
                                        idx++;
                                    }
                                }
                            }
                        }
                }

                // Name and element type are set after the checkbox pass. The type may carry a
                // namespace prefix taken from the context's optional types map.
                entry.name = _namesProv.UniqueName;
                entry.type = Utilities.GetTypeWithOptionalNamespacePrefix(node, _optTypesMap);
                _entries.Add(entry);
                _dictEntries[node] = _entries.Count -1;
            }

            /// <summary>
            /// Returns null for a node that was never registered.
            /// </summary>
            public DynamicNodeEntry this[IDynamicArrayNode node]
            {
                get 
                {
                    if (false == _dictEntries.ContainsKey(node)) return null;
                    int i = _dictEntries[node];
                    Debug.Assert(_entries.Count > i);
                    return _entries[i];
                }
            }

            /// <summary>
            /// Every dynamic array is declared as an array, even with one child. A node registered
            /// with zero children yields an upper bound of -1.
            /// </summary>
            public IEnumerable<VarInfo> GetDeclarations()
            {
                foreach (DynamicNodeEntry dnEntry in _entries)
                {
                    VarInfo info = VarInfo.Create();
                    info.type = String.Format("ARRAY [0..{0}] OF {1}", dnEntry.count - 1, dnEntry.type);
                    info.name = dnEntry.name;
                    info.vartype = Operator.ModeIn;
                    yield return info;
                }
            }
        }

        /// <summary>
        /// store informations for VisualizationNodes
        /// </summary>
        class VisualizationNodeEntry
        {
            /// <summary>
            /// Name of the visualization type node.
            /// </summary>
            public string assigndestname            = null;
            public string instancename              = null;
            /// <summary>
            /// Referenced visualization name followed by Common.VISU_FB_EXTENSION; this text
            /// becomes the declared variable type.
            /// </summary>
            public string visu	                    = null;
            public VisualElemIndexOrID elementIndexOrID;
        }

        /// <summary>
        /// table class to store and get information for VisualizationNodes
        /// </summary>
        class VisualizationNodeEntryTable
        {
            IUniqueNameProvider _namesProv;
            LList<VisualizationWholeEntry> _entries = new LList<VisualizationWholeEntry>();
            LDictionary<IVisualizationNode, int> _dictEntries = new LDictionary<IVisualizationNode, int>();

            public VisualizationNodeEntryTable(IUniqueNameProvider nameprov)
            {
                _namesProv = nameprov;
            }

            /// <summary>
            /// Registers a visualization node once; duplicates throw ArgumentException. The node is
            /// kept alongside its entry because GetDeclarations needs the node's IdNumber for the
            /// source position.
            /// </summary>
            public void AddNewEntry(IVisualizationNode node, VisualElemIndexOrID elemIndexOrID)
            {
                Debug.Assert(false == _dictEntries.ContainsKey(node), "Hardcoded Breakpoint");
                if (_dictEntries.ContainsKey(node))
                    throw new ArgumentException("node");

                VisualizationNodeEntry entry = new VisualizationNodeEntry();
                entry.assigndestname = ((ITypeNode)node).Name;
                entry.instancename = _namesProv.UniqueName;
                entry.visu = node.ReferencedVisualization + Common.VISU_FB_EXTENSION;
                entry.elementIndexOrID = elemIndexOrID;
                _entries.Add(new VisualizationWholeEntry(node, entry));
                _dictEntries[node] = _entries.Count - 1;
            }

            public VisualizationNodeEntry this[IVisualizationNode node]
            {
                get 
                {
                    if (false == _dictEntries.ContainsKey(node)) return null;
                    int i = _dictEntries[node];
                    Debug.Assert(_entries.Count > i);
                    return _entries[i].theEntry;
                }
            }

            public IEnumerable<VarInfo> GetDeclarations()
            {
                // Read once per enumeration: compilers below 3.3 receive visualization types
                // without namespace.
                bool bHasToPruneNamespace = CompilerVersions.LT_V33;

                foreach (VisualizationWholeEntry entry in _entries)
                {
                    IVisualizationNode theNode = entry.theNode;
                    VisualizationNodeEntry theEntry = entry.theEntry;
                    VarInfo info = VarInfo.Create();
                    info.vartype = Operator.ModeIn;

                    // Each declaration carries a compile position built from the element index or
                    // ID and tagged with the node's IdNumber, tying the variable back to its
                    // element.
                    VisualSourcePosition compilePosForElement = VisualSourcePosition.GetCompilePositionForElement(theEntry.elementIndexOrID);
                    compilePosForElement.AnyGeneratedMethod = true;
                    compilePosForElement.TypeNodeId = theNode.IdNumber;
                    info.sourceposition = compilePosForElement;

                    string stVisuType = theEntry.visu;
                    if (true == bHasToPruneNamespace)
                    {
                        // old compilers do not support namespaces for visualizations used as variable types
                        int iPos = stVisuType.LastIndexOf('.');
                        // Everything up to and including the last dot is dropped; a type text
                        // without a dot stays unchanged.
                        if (iPos >= 0)
                        {
                            stVisuType = stVisuType.Substring(iPos + 1);
                        }
                    }

                    info.type = stVisuType;
                    info.name = theEntry.instancename;

                    yield return info;
                }
            }

            /// <summary>
            /// Pairs a registered node with its entry so both are available when declarations are
            /// emitted.
            /// </summary>
            class VisualizationWholeEntry
            {
                public IVisualizationNode theNode;
                public VisualizationNodeEntry theEntry;
                public VisualizationWholeEntry(IVisualizationNode node, VisualizationNodeEntry entry)
                { 
                    theNode = node; theEntry = entry; 
                }
            }
        }

        /// <summary>
        /// store informations for TextItemTypeNodes
        /// </summary>
        class StringInstanceEntryTable
        {
            IUniqueNameProvider _namesProv;
            /// <summary>
            /// Maps each registered node to an entry index. Several nodes can share one index
            /// because equal text keys reuse the same entry.
            /// </summary>
            LDictionary<IBasicTypeNode, int> _dictInfo = new LDictionary<IBasicTypeNode, int>();
            LList<StringInstanceEntry> _entries = new LList<StringInstanceEntry>();
            
            /// <summary>
            /// Maps a text key to its entry index; this is what makes equal texts share one
            /// variable.
            /// </summary>
            LDictionary<String, int> _dictAllTexts = new LDictionary<string, int>();

            /// <summary>
            /// The <see cref="StringInstanceEntryTable"/> class keeps track of individual strings.
            /// Unless forced by the node's attribute, the variables in those strings receive the global
            /// setting for wide-character mode that is set on the <see cref="VisualOptionsWatcher"/> 
            /// </summary>
            /// <param name="namesprov">A name provider.</param>
            public StringInstanceEntryTable(IUniqueNameProvider namesprov)
            {
                _namesProv = namesprov;
            }

            /// <summary>
            /// Registers the text of a basic node, reusing an existing variable when the same text
            /// key was seen before. A null node or null text throws ArgumentNullException. An
            /// AllocateText value of exactly String or WString forces the string kind; any other
            /// value or none defers to the global setting at declaration time.
            /// </summary>
            public void AddInstance(IBasicTypeNode btn, string stVal, VisualElemIndexOrID elemIndexOrID)
            {
                if (btn == null)
                {
                    throw new ArgumentNullException("btn");
                }
                if (stVal == null)
                {
                    throw new ArgumentNullException("stVal");
                }

                StringType stringType = StringType.GlobalSetting;
                string allocateTextValue =
                    btn.Attributes.GetAttributeValue("AllocateText");
                if ("String".Equals(allocateTextValue))
                {
                    stringType = StringType.ForcedString;
                }
                else if ("WString".Equals(allocateTextValue))
                {
                    stringType = StringType.ForcedWstring;
                }

                string stringValue = stVal;
                if (CompilerVersions.GE_V33_1_0)
                {
                    // the string type is attached as suffix, so equal texts of different types get separate instances
                    stringValue = stVal + "__" + stringType;
                }
                int infoIndex;
                if (_dictAllTexts.TryGetValue(stringValue, out infoIndex))
                {
                    // Known text: the node only points at the existing entry, and no new name is
                    // requested.
                    _dictInfo[btn] = infoIndex;
                    return;
                }
                StringInstanceEntry stringInstance = new StringInstanceEntry();
                stringInstance.instance = _namesProv.UniqueName;
                stringInstance.stVal = stVal;
                // Node id kept for the compile position of the declaration.
                stringInstance.sNodeId = btn.IdNumber;
                stringInstance.elemIndexOrID = elemIndexOrID;
                stringInstance.typeofString = stringType;
                _entries.Add(stringInstance);
                _dictInfo[btn] = _entries.Count - 1; // index of last element
                _dictAllTexts[stringValue] = _entries.Count - 1;
            }
            
            /// <summary>
            /// Declares one variable per distinct text, with forced kinds overriding
            /// bUnicodeGlobal. The declared length is the source character count, so Hello becomes
            /// STRING(5) with initial value 'Hello', or WSTRING(5) with "Hello" in Unicode mode.
            /// Escape sequences in the initial value do not change the declared length.
            /// </summary>
            public IEnumerable<VarInfo> GetDeclarations(bool bUnicodeGlobal)
            {
                foreach (StringInstanceEntry tiEntry in _entries)
                {
                    bool bUnicodeInstance;
                    if (tiEntry.typeofString == StringType.ForcedString)
                    {
                        bUnicodeInstance = false;
                    }
                    else if (tiEntry.typeofString == StringType.ForcedWstring)
                    {
                        bUnicodeInstance = true;
                    }
                    else
                    {
                        bUnicodeInstance = bUnicodeGlobal; // default to global setting
                    }

                    string stType = bUnicodeInstance ? "WSTRING" : "STRING";
                    // IEC delimiters: single quotes for STRING, double quotes for WSTRING.
                    // MakeIecString escapes only the delimiter of the chosen kind.
                    char cDelim = bUnicodeInstance ? '\"' : '\'';
                    string str = String.Format("{0}({1})", stType,
                        tiEntry.stVal.Length);
                    VarInfo info = VarInfo.Create();
                    VisualSourcePosition compilePosForElement = VisualSourcePosition.GetCompilePositionForElement(tiEntry.elemIndexOrID);
                    compilePosForElement.AnyGeneratedMethod = true;
                    compilePosForElement.TypeNodeId = tiEntry.sNodeId;
                    info.sourceposition = compilePosForElement;
                    info.type = str;
                    info.name = tiEntry.instance;

                    info.vartype = Operator.ModeIn;
                    info.InitValueString = String.Format("{0}{1}{0}",
                        cDelim, 
                        MakeIecString(tiEntry.stVal, bUnicodeInstance));
                    // String instances always get no_copy here, unlike the tables routed through
                    // AddNoCopyAttribute, which depend on the compiler version.
                    info.AddAttribute("no_copy", (string)null);
                    yield return info;
                }
            }

            /// <summary>
            /// Returns the variable name for a registered node, or null if it was never added.
            /// Nodes with equal text keys return the same name.
            /// </summary>
            public string this[IBasicTypeNode btn]
            {
                get
                {
                    StringInstanceEntry si = null;
                    if (_dictInfo.ContainsKey(btn) == false)
                        return null;

                    int idx = _dictInfo[btn];
                    Debug.Assert(idx < _entries.Count);
                    si = _entries[idx];

                    if (si == null)
                        return null;

                    return si.instance;
                }
            }
            /// <summary>
            /// Escapes text for an IEC string literal with dollar sequences. Tab, form feed,
            /// newline and carriage return become $T, $P, $N and $R, and a dollar sign doubles to
            /// $$. For STRING a single quote becomes $' while double quotes pass through; for
            /// WSTRING it is the reverse. The STRING text a, tab, b, quote, c therefore gives
            /// a$Tb$'c.
            /// </summary>
            string MakeIecString(string stSource, bool bWstring)
            {
                // Capacity of twice the source length covers the case where every character turns
                // into a two-character escape.
                StringBuilder sb = new StringBuilder(stSource.Length * 2);
                
                foreach (char c in stSource)
                {
                    switch (c)
                    {
                        case '\t':
                            sb.Append("$T");
                            continue;
                        case '\f':
                            sb.Append("$P");
                            continue;
                        case '\n':
                            sb.Append("$N");
                            continue;
                        case '\r':
                            sb.Append("$R");
                            continue;
                        case '\'':
                            sb.Append(bWstring ? "\'" : "$\'");
                            continue;
                        case '\"':
                            sb.Append(bWstring ? "$\"" : "\"");
                            continue;
                        case '$':
                            sb.Append("$$");
                            continue;
                        default:
                            if ((c < ' ') & (c >= '\0'))
                                sb.AppendFormat("{0:X2}", c);
                            else
                                sb.Append(c);
                            continue;
                    }
                }
                return sb.ToString();
            }

            enum StringType
            {
                /// <summary>
                /// Defers the STRING or WSTRING choice to the Unicode flag passed to
                /// GetDeclarations.
                /// </summary>
                GlobalSetting,
                ForcedString,
                ForcedWstring,
            }

            class StringInstanceEntry
            {
                public string stVal;
                public string instance;
                public VisualElemIndexOrID elemIndexOrID;
                public Int16 sNodeId;
                public StringType typeofString;

            }
        }

        /// <summary>
        /// store informations for ComplexElement that must be initialized
        /// </summary>
        class ComplexElemInitInstanceEntry
        {
            public string variable = null;
            public string type = null;
        }
        /// <summary>
        /// Holds the initialization FB instances of complex elements, keyed by element and type
        /// node.
        /// </summary>
        class ComplexElemInitInstanceEntryTable
        {
            ComplexElementInitialization_Base _complexElemInitInfo;
            IUniqueNameProvider _namesProv;
            List<ComplexElemInitInstanceEntry> _lstEntries = new List<ComplexElemInitInstanceEntry>();
            Dictionary<ComplexElemInitIdentification, int> _dictEntries = new Dictionary<ComplexElemInitIdentification, int>();

            /// <summary>
            /// Both arguments are required; either being null throws ArgumentNullException.
            /// </summary>
            public ComplexElemInitInstanceEntryTable(IUniqueNameProvider prov,
                ComplexElementInitialization_Base complexInitInfo)
            {
                if (complexInitInfo == null)
                    throw new ArgumentNullException("complexInitInfo)");

                if (prov == null)
                    throw new ArgumentNullException("prov");

                _complexElemInitInfo = complexInitInfo;
                _namesProv = prov;

            }

            /// <summary>
            /// Exact lookup by element Guid and CRC id. Returns null when nothing was stored,
            /// including when AddEntry skipped the pair because no FB name exists.
            /// </summary>
            internal ComplexElemInitInstanceEntry GetComplexElemInitInstanceEntry(ComplexElemInitIdentification identification)
            {
                int index = 0;
                if (_dictEntries.TryGetValue(identification, out index))
                {
                    Debug.Assert(index < _lstEntries.Count);
                    return _lstEntries[index];
                }
                return null;
            }

            /// <summary>
            /// Collects every entry whose key carries this element's Guid by scanning all keys, so
            /// the cost grows with the table size. Returns null rather than an empty array when the
            /// element has none; the order follows dictionary enumeration.
            /// </summary>
            public ComplexElemInitInstanceEntry[] this[IVisualElem elem]
            {
                get
                {
                    List<ComplexElemInitInstanceEntry> resultEntries =
                        new List<ComplexElemInitInstanceEntry>();
                    Guid elemIdentification = elem.Identification;
                    foreach (KeyValuePair<ComplexElemInitIdentification, int> pair in _dictEntries)
                    {
                        if (pair.Key.ElementIdentification.Equals(elemIdentification))
                        {
                            resultEntries.Add(_lstEntries[pair.Value]);
                        }
                    }

                    if (resultEntries.Count == 0)
                    {
                        return null;
                    }
                    else
                    {
                        return resultEntries.ToArray();
                    }
                }
            }

            public bool HasEntries
            {
                get
                {
                    return _lstEntries.Count > 0;
                }
            }
            
            /// <summary>
            /// Registers the initialization FB instance for one type node of an element. The key
            /// combines the element Guid with the node's CRCIdNumber, so one element can have
            /// several entries, one per type node; the same pair twice throws ArgumentException.
            /// </summary>
            public void AddEntry(IVisualElem elem, ITypeNode typeNode)
            {
                long crcIdNumber = typeNode.CRCIdNumber;
                ComplexElemInitIdentification identification =
                    new ComplexElemInitIdentification(elem.Identification, crcIdNumber);

                Debug.Assert(false == _dictEntries.ContainsKey(identification), "Hardcoded Breakpoint");
                if (_dictEntries.ContainsKey(identification))
                    throw new ArgumentException("elem");

                string fbName = _complexElemInitInfo.GetFbName(elem, typeNode);
                // Without an FB name nothing is stored and no variable name is consumed, so later
                // lookups for this pair return null.
                if (fbName == null)
                {
                    return;
                }

                ComplexElemInitInstanceEntry entry = new ComplexElemInitInstanceEntry();
                entry.variable = _namesProv.UniqueName;
                entry.type = fbName;
                _lstEntries.Add(entry);
                _dictEntries[identification] = _lstEntries.Count - 1;
            }

            /// <summary>
            /// Each entry becomes an input variable whose type is the FB name.
            /// </summary>
            public IEnumerable<VarInfo> GetDeclarations()
            {
                foreach (ComplexElemInitInstanceEntry entry in _lstEntries)
                {
                    VarInfo varInfo = VarInfo.Create();
                    varInfo.type = entry.type;
                    varInfo.name = entry.variable;
                    varInfo.vartype = Operator.ModeIn;
                    yield return varInfo;
                }
            }
        }
        /// <summary>
        /// Store the BodyElementPointers for NestedElements (i.e. elements which use Children Interface
        /// Indirectly)
        /// This is the case for ContainerNodes (e.g. Elementary Panels) and Template Nodes
        /// </summary>
        class NestedElementsTable
        {
            private readonly IUniqueNameProvider _namesProv;
            private readonly ILibraryIdentifiers _idents;
            private ICodegenerationObjectFactory _factory;

            private readonly List<NestedElementChildInfo> _nestedElems =
                new List<NestedElementChildInfo>();

            /// <summary>
            /// Caches the path of the ChildElementsList node per element type name, ignoring case,
            /// so elements of the same type share one tree search.
            /// </summary>
            private readonly Dictionary<string, string> _childStructVarCache =
                new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public NestedElementsTable(IUniqueNameProvider namesProv,
            ILibraryIdentifiers idents, ICodegenerationObjectFactory factory)
            {
                Debug.Assert(namesProv != null, "namesProv != null");
                Debug.Assert(idents != null, "idents != null");
                Debug.Assert(factory != null, "factory != null");
                _namesProv = namesProv;
                _idents = idents;
                _factory = factory;
            }

            /// <summary>The body element offset array</summary>
            /// <param name="nestedElem">The nested element (could be indirect or direct children)</param>
            /// <param name="childElems">All direct children of this element</param>
            internal void AddNestedElement(IVisualElem5 nestedElem, IVisualElem[] childElems)
            {
                Debug.Assert(nestedElem != null);
                Debug.Assert(childElems != null);
                // Each nested element gets its own array name plus the children-struct path of its
                // type; the child elements and the factory are handed to NestedElementChildInfo.
                _nestedElems.Add(new NestedElementChildInfo(nestedElem, childElems, _namesProv.UniqueName, GetChildrenStructVarName(nestedElem), _factory));
            }

            internal IEnumerable<NestedElementChildInfo> NestedElementsInfo
            {
                get { return _nestedElems; }
            }

            /// <summary>
            /// Declares one array of the library's visual element interface per nested element,
            /// sized by its ChildInstanceNames count. Unlike the other tables, this one builds a
            /// finished list instead of yielding.
            /// </summary>
            internal IEnumerable<VarInfo> GetDeclarations()
            {
                List<VarInfo> decls = new List<VarInfo>();
                foreach (NestedElementChildInfo entry in _nestedElems)
                {
                    VarInfo info = VarInfo.Create();
                    info.type = string.Format("ARRAY[0..{0}] OF {1}",
                        entry.ChildInstanceNames.Count - 1,
                        _idents.Interfaces.IVisualElement);
                    info.name = entry.InterfaceArrayName;
                    info.vartype = Operator.ModeIn;
                    decls.Add(info);
                }
                return decls;
            }

            /// <summary>
            /// Finds the path of the first type node carrying ChildElementsList in the element's
            /// description tree. An element type without such a node throws ArgumentException, and
            /// that failure is not cached.
            /// </summary>
            private string GetChildrenStructVarName(IVisualElem elem)
            {
                string result;
                if (_childStructVarCache.TryGetValue(elem.TypeName, out result))
                {
                    return result;
                }

                ITypeNode[] nodes
                    = Utilities.FindTypeNodesByAttribute(elem.DescriptionTree, "ChildElementsList");
                if (nodes.Length == 0)
                {
                    throw new ArgumentException(
                        "An invalid nested element is used");
                }

                result = nodes[0].CompletePath;
                _childStructVarCache.Add(elem.TypeName, result);

                return result;
            }
        }
		#endregion //Nested Classes

    	/// <summary>
    	/// A null context throws ArgumentNullException; complexElementInit is checked by the table
    	/// that receives it. The tables shown here only store this object as name provider, and
    	/// UniqueName reads _context, so names are requested only once entries are added after
    	/// construction.
    	/// </summary>
    	internal DynamicInstancesList_Base(CodeGenContext cgContext, ComplexElementInitialization_Base complexElementInit)
        {
            if (cgContext == null)
            {
                throw new ArgumentNullException("cgContext");
            }

            _typeEntries = new TypeEntryTable(this);
            _dynamicNodes = new DynamicNodeEntryTable(this, cgContext.OptionalTypesMap);
            _visualizationNodes = new VisualizationNodeEntryTable(this);
            if (CompilerVersions.LT_V32) // before 3.20 do not use the codegenerationobjectfactory because they do not have the same override for them using LibManObjects
            {
                _multipleusages = new Obsolete.MultipleUsageInstancesBefore3200(this);
            }
            else
            {
                _multipleusages = cgContext.ObjectFactory.CreateMultipleUsageInstances(this);
            }
            _stringInstances = new StringInstanceEntryTable(this);
            _complexInitInstances = new ComplexElemInitInstanceEntryTable(this, complexElementInit);
            _nestedElements = new NestedElementsTable(this, cgContext.Identifiers, cgContext.ObjectFactory);
            // The Unicode option is read once here, so a later change of the global option does
            // not affect this list.
            _bGenerateUnicodeStrings = VisualOptionsWatcher.Singleton.UseUnicodeStrings;
            _context = cgContext;
        }

		#region Help Functions For Filling

        /// <summary>
        /// Takes a slot in the shared variable for the type and records it for the node;
        /// registering the same node again trips the table's debug assertion.
        /// </summary>
        public void AddDynamicInstance(IPointerTypeNode node, string type)
        {
            // Pointer Nodes

            PointerNodeEntry entry = _typeEntries.GetPointerNodeEntry(type);
            _pointerNodes[node] = entry;
        }

        /// <summary>
        /// Besides registering the array, this writes the active checkbox count into typeNodeTree
        /// as a side effect.
        /// </summary>
        public void AddDynamicInstanceArray(IDynamicArrayNode node, ITypeNodeTree typeNodeTree)
        {
            // DynamicArrays

            _dynamicNodes.AddNewEntry(node, typeNodeTree);
        }

        /// <summary>
        /// A node registered twice throws ArgumentException.
        /// </summary>
        public void AddVisualizationNodeInstance(IVisualizationNode node, VisualElemIndexOrID elementIndexOrID)
        {
            _visualizationNodes.AddNewEntry(node, elementIndexOrID);
        }

        /// <summary>
        /// Equal texts share one variable; a null node or null text throws ArgumentNullException.
        /// </summary>
        public void AddTextstringInstance(IBasicTypeNode btn, string stVal, VisualElemIndexOrID elemIndexOrID)
        {
            _stringInstances.AddInstance(btn, stVal, elemIndexOrID);
        }

        public void AddComplexInitInstance(IVisualElem elem, ITypeNode typeNode)
        {
            _complexInitInstances.AddEntry(elem, typeNode);
        }

        public void AddNestedElement(IVisualElem5 nestedElem, IVisualElem[] childElems)
        {
            // Both arguments are checked here with exceptions, because the table itself only
            // asserts in debug builds.
            if (childElems == null)
                throw new ArgumentNullException("childElems");

            if (nestedElem == null)
                throw new ArgumentNullException("nestedElem");

            _nestedElements.AddNestedElement(nestedElem, childElems);
        }

        internal IEnumerable<NestedElementChildInfo> NestedElements
        {
            get { return _nestedElements.NestedElementsInfo; }
        }

        public MultipleUsageInstances_Base MultipleUsages
        {
            get { return _multipleusages; }
        }

        public bool UnicodeStrings
        { 
            get { return _bGenerateUnicodeStrings;}
        }
        #endregion // Help Functions For Filling

        #region Access Functions
        /// <summary>
        /// Returns the dynamic array's variable name, or null for a null or unregistered node.
        /// </summary>
        public string GetInstance(IDynamicArrayNode node)
        {
            if (null == node)
                return null;

            DynamicNodeEntry dnEntry = _dynamicNodes[node];
            if (null != dnEntry)
            {
                return dnEntry.name;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the visualization instance name, or null for a null or unregistered node.
        /// </summary>
        public string GetInstance(IVisualizationNode node)
        {
            if (null == node)
                return null;

            VisualizationNodeEntry vnEntry = _visualizationNodes[node];
            if (null != vnEntry)
            {
                return vnEntry.instancename;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Returns null for a null node; otherwise the table's name, which is null for an
        /// unregistered node.
        /// </summary>
        public string GetStringInstance(IBasicTypeNode btn)
        {
            if (null == btn)
                return null;

            return _stringInstances[btn];
        }

        public bool HasComplexInitInstances()
        {
            return _complexInitInstances.HasEntries;
        }

        /// <summary>
        /// Returns the variable names of all initialization instances of the element, or null when
        /// it has none.
        /// </summary>
        public string[] GetComplexInitInstances(IVisualElem elem)
        {
            string[] result = null;
            ComplexElemInitInstanceEntry[] entries = _complexInitInstances[elem];
            if (entries != null && entries.Length > 0)
            {
                List<string> resultList = new List<string>();
                foreach (ComplexElemInitInstanceEntry entry in entries)
                {
                    resultList.Add(entry.variable);
                }
                result = resultList.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Looks up the single instance for an element and type node, returning null when none was
        /// stored. Null arguments are not handled here and fail when their properties are read.
        /// </summary>
        public string GetComplexInitInstance(IVisualElem elem, ITypeNode typeNode)
        {
            ComplexElemInitIdentification identification =
                new ComplexElemInitIdentification(elem.Identification, typeNode.CRCIdNumber);

            ComplexElemInitInstanceEntry entry =
                _complexInitInstances.GetComplexElemInitInstanceEntry(identification);
            if (entry == null)
                return null;

            return entry.variable;
        }

        #endregion // Access Functions

        /// <summary>
        /// Gathers all declarations in a fixed order: pointer-type instances, dynamic arrays,
        /// visualizations, multiple usages, strings, complex initializers and nested-element
        /// arrays. Visualization declarations never pass through AddNoCopyAttribute, and string
        /// instances add their own no_copy; every other group gets the attribute only on newer
        /// compilers. String kinds follow the Unicode flag read at construction.
        /// </summary>
        public IEnumerable<VarInfo> GetDeclarations()
        {
            List<VarInfo> declarations = new List<VarInfo>();

            // Pointer Nodes
            declarations.AddRange(
                AddNoCopyAttribute(_typeEntries.GetDeclarations()));

            // DynNodes
            declarations.AddRange(
                AddNoCopyAttribute(_dynamicNodes.GetDeclarations()));

            // VisualizationNodes
            declarations.AddRange(_visualizationNodes.GetDeclarations());

            // MultipleUsage
            declarations.AddRange(
                AddNoCopyAttribute(_multipleusages.GetDeclarations()));

            // stringInstances
            declarations.AddRange(_stringInstances.GetDeclarations(_bGenerateUnicodeStrings));

            // ComplexElemInitInstances
            declarations.AddRange(
                AddNoCopyAttribute(_complexInitInstances.GetDeclarations()));

            // Nested Elements
            declarations.AddRange(
                AddNoCopyAttribute(_nestedElements.GetDeclarations()));

            return declarations;
        }

        /// <summary>
        /// All declared variables require the attribute "no_copy".
        /// </summary>
        /// <param name="varInfos">varInfos to which the attrivute should be attached.</param>
        /// <returns>an enumeration of VarInfos with the attribute added.</returns>
        private IEnumerable<VarInfo> AddNoCopyAttribute(IEnumerable<VarInfo> varInfos)
        {
            // From compiler 3.4.4 on, the attribute is added to each VarInfo in place and a filled
            // list is returned; older compilers get the sequence back untouched.
            if (CompilerVersions.GE_V34_4)
            {
                List<VarInfo> result = new List<VarInfo>();
                foreach (VarInfo varInfo in varInfos)
                {
                    varInfo.AddAttribute(CompileAttributes.ATTRIBUTE_NO_COPY);
                    result.Add(varInfo);
                }
                return result;
            }
            return varInfos;
        }

        /// <summary>
        /// Every table asks here for a new variable name. Each read is a new call to the identifier
        /// generator with the visual object's name and the GEN_Instance base.
        /// </summary>
        public string UniqueName
        {
            get { return _context.IdentifierGenerator.GetUniqueVariableName(_context.VisualObject.MetaObject.Name, "GEN_Instance"); }
        }

        /// <summary>
        /// Records each pointer node's slot; _typeEntries holds the shared per-type variables those
        /// slots index into. Both are protected so derived lists can reach them.
        /// </summary>
        protected readonly PointerNodeTable _pointerNodes = new PointerNodeTable();
        protected readonly TypeEntryTable _typeEntries;
        private readonly DynamicNodeEntryTable _dynamicNodes;
        private readonly VisualizationNodeEntryTable _visualizationNodes;
        private readonly StringInstanceEntryTable _stringInstances;
        private readonly ComplexElemInitInstanceEntryTable _complexInitInstances;
        private readonly MultipleUsageInstances_Base _multipleusages;
        private readonly bool _bGenerateUnicodeStrings;
        private readonly NestedElementsTable _nestedElements;
        /// <summary>
        /// Context used by UniqueName and available to derived lists; it is assigned at the end of
        /// the constructor.
        /// </summary>
        protected readonly CodeGenContext _context;

        /// <summary>
        /// Helper class to store both element identificaton of an element and crcidnumber
        /// of the type node of this element as dictionary key
        /// </summary>
        private class ComplexElemInitIdentification
        {
            /// <summary>
            /// Together with the CRC id, forms the dictionary key; equality and hashing both go
            /// through ToString.
            /// </summary>
            private Guid _elementIdentification;
            private long _lCRCIdNumber;

            internal ComplexElemInitIdentification(Guid elementIdentification, long lCRCIdNumber)
            {
                _elementIdentification = elementIdentification;
                _lCRCIdNumber = lCRCIdNumber;
            }
            /// <summary>
            /// Exposed for the per-element scan in ComplexElemInitInstanceEntryTable.
            /// </summary>
            internal Guid ElementIdentification
            {
                get { return _elementIdentification; }
            }

            public override string ToString()
            {
                return string.Format("{0}\t{1}", _elementIdentification, _lCRCIdNumber);
            }
            /// <summary>
            /// Two keys are equal when their text forms, the Guid and the CRC id separated by a
            /// tab, match. GetHashCode hashes that same text, so equal keys always hash alike, as
            /// the dictionary lookup requires.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is ComplexElemInitIdentification)
                {
                    ComplexElemInitIdentification otherIdentifiaction
                        = (ComplexElemInitIdentification)obj;
                    return ToString().Equals(otherIdentifiaction.ToString());
                }
                else
                {
                    return false;
                }
            }
            public override int GetHashCode()
            {
                return ToString().GetHashCode();
            }
        }
    }
}
