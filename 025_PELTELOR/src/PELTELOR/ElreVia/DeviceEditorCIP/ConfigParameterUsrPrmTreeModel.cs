/*
 * Presents CIP configuration parameters as an editable tree table. One source, either a list of
 * EtherNet/IP connections or a single configuration assembly, is turned into group and leaf nodes,
 * and each leaf reads and writes its value as bytes in a shared data image. The model adds seven
 * fixed columns, creates an empty UsrPrmContainer and fills the tree once during construction.
 * Callers then assign UsrPrm with images keyed by the same index the nodes were given: the
 * connection's list position, or 0 for an assembly. UsrPrmNode looks up the model's UsrPrm and
 * Symbolic each time a cell is shown, so changing either changes the display. Edits go back
 * through SetValue, which writes the bytes and raises a change event through the model.
 */
namespace _3S.ElreVia.DeviceEditorCIP
{
	using System;
	using System.Collections;
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.LanguageModel;
	using _3S.ElreVia.DeviceEditor;
	using DeviceEditorCIP.EtherNetIP;
	using _3S.ElreVia.Serialization;
	using _3S.ElreVia.Controls.Controls;
	using System.Windows.Forms;
	using System.Collections.Generic;

    /// <summary>
    /// Tree table model whose roots are per-connection group nodes or, for a lone assembly, the
    /// parameter leaves themselves.
    /// </summary>
    internal class ConfigParameterUsrPrmTreeModel : AbstractTreeTableModel
	{
        #region Variable Declaration

		/// <summary>
		/// Column indices must match the order in which Initialize adds the columns, because the
		/// nodes switch on these constants in GetValue and IsEditable.
		/// </summary>
		public const int COLIDX_PARAMETER = 0;
		public const int COLIDX_VALUE = 1;
		public const int COLIDX_DATATYPE = 2;
		public const int COLIDX_MINVALUE = 3;
		public const int COLIDX_MAXVALUE = 4;
		public const int COLIDX_DEFAULTVALUE = 5;
		public const int COLIDX_HELPSTRING = 6;

        /// <summary>
        /// Holds the current and default byte images; it starts empty and is replaced through the
        /// UsrPrm property before value cells can be shown.
        /// </summary>
        private IUsrPrmContainer _usrPrm;
		private bool _symbolic;
		private IConnectorEditor _editor;
		/// <summary>
		/// Set only by the connection-based constructor; when it is non-null it takes precedence
		/// over _cfgAssem in Refill.
		/// </summary>
		private System.Collections.Generic.List<EthernetIPConnection> _connections;
        private CIPAssembly _cfgAssem = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Connection-based form: each connection's position in the list becomes the image key that
        /// its leaves use.
        /// </summary>
        public ConfigParameterUsrPrmTreeModel(IConnectorEditor editor,List<EthernetIPConnection> connections ,bool symbolic)
        {
            _connections = connections;
            this.Initialize(editor, symbolic);
        }

        /// <summary>
        /// Single-assembly form: every leaf uses image key 0 and bit offset 0.
        /// </summary>
        public ConfigParameterUsrPrmTreeModel(IConnectorEditor editor, CIPAssembly CfgAssembly, bool symbolic)
        {
            this._cfgAssem = CfgAssembly;
            this.Initialize(editor, symbolic);
        }

        /// <summary>
        /// Shared by both constructors; the source field must already be set, because this method
        /// ends with Refill.
        /// </summary>
        private void Initialize(IConnectorEditor editor, bool symbolic)
        {
            this._editor = editor;
            this._symbolic = symbolic;

            // Seven columns are added in COLIDX order; only the value column (last argument true)
            // uses the generic cell renderer and the silent editor, and the others are text
            // labels.
            this.UnderlyingModel.AddColumn(Strings.TreetableParameterColumn, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
            this.UnderlyingModel.AddColumn(Strings.TreetableValueColumn, HorizontalAlignment.Left, GenericCellTreeTableViewRenderer.Generic, GenericCellTreeTableViewEditor.Silent, true);
            this.UnderlyingModel.AddColumn(Strings.TreetableDataTypeColumn, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
            this.UnderlyingModel.AddColumn(Strings.TreetableColumnMinimum, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
            this.UnderlyingModel.AddColumn(Strings.TreetableColumnMaximum, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
            this.UnderlyingModel.AddColumn(Strings.TreetableColumnDefault, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);
            this.UnderlyingModel.AddColumn(Strings.TreetableColumnHelpString, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);

            // Both images start as empty dictionaries, so a leaf can only show its value once
            // UsrPrm holds an entry for its key.
            _usrPrm = new UsrPrmContainer(new System.Collections.Generic.Dictionary<int, byte[]>(), new System.Collections.Generic.Dictionary<int, byte[]>(), _symbolic);
            this.Refill();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds all roots from scratch; if neither source is usable, the tree is left empty.
        /// </summary>
        private void Refill() {
            this.UnderlyingModel.ClearRootNodes();

            // Connections win over the assembly, and the assembly is used only when it has a
            // non-zero size and a non-empty link path.
            if (_connections != null) {
                //fill the treeview with connections relevant parameters
                this.RefillConnectionConfigData();
            } else if (_cfgAssem != null && _cfgAssem.uiSize > 0 && _cfgAssem.LinkPath.Length > 0) {
                //create the assembly parameter in case no module is connected but the module is just filled with 0
                this.RefillConfigAssembly();
            }
        }

        /// <summary>
        /// Adds one group node per connection that has proxy or target configuration data, with a
        /// "Config#1 Data" group for the proxy part and a "Config#2 Data" group for the target part
        /// beneath it.
        /// </summary>
        private void RefillConnectionConfigData()
        {
            for (int i = 0; i < _connections.Count; i ++)
            {
                EthernetIPConnection connection = _connections[i];
                // An exception for one connection is swallowed, so that connection is skipped and
                // the loop moves on; its group node is not added if the failure comes before
                // AddRootNode.
                try
                {
                    // Only for target editors: the config and default byte arrays are sized to the
                    // proxy plus target config size, e.g. 4 + 6 gives 10 bytes.
                    if (((connection.IsGenericConnection) || ((connection.uiProxyConfigSize > 0) || (connection.uiTargetConfigSize > 0))) && _editor is CIPTargetEditorBase)
                    {
                        // An array of the wrong length is replaced by a zero-filled one and its
                        // old contents are dropped; an array of matching length is kept as is.
                        if ((connection.byConfigData == null) || (connection.byConfigData.Length != (connection.uiProxyConfigSize + connection.uiTargetConfigSize)))
                        {
                            connection.byConfigData = new byte[(int)(connection.uiProxyConfigSize + connection.uiTargetConfigSize)];
                        }
                        if ((connection.byDefData == null) || (connection.byDefData.Length != (connection.uiProxyConfigSize + connection.uiTargetConfigSize)))
                        {
                            connection.byDefData = new byte[(int)(connection.uiProxyConfigSize + connection.uiTargetConfigSize)];
                        }
                    }

                    // A connection with no configuration data on either side gets no node at all,
                    // even if it is generic.
                    if (connection.uiProxyConfigSize > 0 || connection.uiTargetConfigSize > 0)
                    {
                        UsrPrmGroupNode connectionNode = new UsrPrmGroupNode(connection.stConnectionName);
                        if (connection.uiProxyConfigSize > 0)
                        {
                            UsrPrmGroupNode proxyConfNode = new UsrPrmGroupNode("Config#1 Data");
                            connectionNode.AddChild(proxyConfNode);
                            if (connection.proxyConfigParameter != null)
                            {
                                // The single config parameter is added without the IsReadonly
                                // check that is applied to the assembly parameters below.
                                CIPParameter p = connection.proxyConfigParameter;
                                UsrPrmNode usrPrmNode = new UsrPrmNode(this, p, i, 0); ;
                                proxyConfNode.AddChild(usrPrmNode);
                            }
                            if (connection.proxyConfigAssembly != null && connection.proxyConfigAssembly.AssemblyParameters.Count > 0)
                            {
                                foreach (CIPParameter param in connection.proxyConfigAssembly.AssemblyParameters)
                                {
                                    // Read-only assembly parameters are left out of the tree.
                                    if (!param.IsReadonly)
                                    {
                                        UsrPrmNode usrPrmNode = new UsrPrmNode(this, param, i, 0);
                                        proxyConfNode.AddChild(usrPrmNode);
                                    }
                                }
                            }
                        }
                        if (connection.uiTargetConfigSize > 0)
                        {
                            UsrPrmGroupNode targetConfNode = new UsrPrmGroupNode("Config#2 Data");
                            connectionNode.AddChild(targetConfNode);
                            if (connection.targetConfigParameter != null)
                            {
                                CIPParameter p = connection.targetConfigParameter;
                                // Target parameters sit after the proxy bytes, so their bit offset
                                // is the proxy size times 8; a 4-byte proxy part gives 32 bits,
                                // which is byte 4.
                                UsrPrmNode usrPrmNode = new UsrPrmNode(this, p, i, (connection.uiProxyConfigSize * 8));
                                targetConfNode.AddChild(usrPrmNode);
                            }
                            if (connection.targetConfigAssembly != null && connection.targetConfigAssembly.AssemblyParameters.Count > 0)
                            {
                                foreach (CIPParameter param in connection.targetConfigAssembly.AssemblyParameters)
                                {
                                    if (!param.IsReadonly)
                                    {
                                        UsrPrmNode usrPrmNode = new UsrPrmNode(this, param, i, (connection.uiProxyConfigSize * 8));
                                        targetConfNode.AddChild(usrPrmNode);
                                    }
                                }
                            }
                        }
                        this.UnderlyingModel.AddRootNode(connectionNode);
                    }
                }
                catch {}
            }
        }

        /// <summary>
        /// Builds a flat list: each writable assembly parameter becomes a root leaf with image key
        /// 0 and bit offset 0.
        /// </summary>
        private void RefillConfigAssembly() {
            foreach (CIPParameter param in this._cfgAssem.AssemblyParameters)
            {
                if (!param.IsReadonly)
                {
                    UsrPrmNode usrPrmNode = new UsrPrmNode(this, param, 0, 0);
                    this.UnderlyingModel.AddRootNode(usrPrmNode);
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
		/// An abstraction interface for the user parameter data.
		/// </summary>
		public IUsrPrmContainer UsrPrm
		{
			get
			{
				return _usrPrm;
			}
			set
			{
				_usrPrm = value;
			}
		}

		/// <summary>
		/// The name format style of the data type names and the enumeration values. Use
		/// Symbolic for names, false for hexadecimal numbers.
		/// </summary>
		public bool Symbolic
		{
			get
			{
				return _symbolic;
			}
			set
			{
				_symbolic = value;
			}
		}

		/// <summary>
		/// Raises a change event for a node. The index comes from the node's parent when there is
		/// one and from the sentinel otherwise; both node types in this file report a null Parent.
		/// </summary>
		public void RaiseChanged(ITreeTableNode node)
		{
			if(node == null)
				throw new ArgumentNullException("node");

            int parIdx = (node.Parent != null) ? node.Parent.GetIndex(node) : this.UnderlyingModel.Sentinel.GetIndex(node);

			base.RaiseChanged(new TreeTableModelEventArgs(node, parIdx, node));
		}

		/// <summary>
		/// Inform the controller that the data is invalid and needs to be refreshed.
		/// </summary>
		public void Invalidate()
		{
			// Only the first root is reported, as a structure change with a null parent; with no
			// roots, nothing is raised.
			if (this.UnderlyingModel.Sentinel.ChildCount > 0)
            {
                ITreeTableNode node = this.UnderlyingModel.Sentinel.GetChild(0);

                int parIdx = (node.Parent != null) ? node.Parent.GetIndex(node) : this.UnderlyingModel.Sentinel.GetIndex(node);

				RaiseStructureChanged(new TreeTableModelEventArgs(null, parIdx, node));
			}
		}

        #endregion	
	}

    /// <summary>
    /// Holds the current and default images as maps from an image key to a byte array, plus the
    /// display-style flag.
    /// </summary>
    internal class UsrPrmContainer : IUsrPrmContainer
    {
        private Dictionary<int, byte[]> _dataImage;
        private Dictionary<int, byte[]> _default;

        private bool _symbolic;

        /// <summary>
        /// The dictionaries are stored as given, so the caller and the container share them.
        /// </summary>
        public UsrPrmContainer(Dictionary<int, byte[]> dataImage, Dictionary<int, byte[]> defDataImage, bool symbolic)
        {
            this._dataImage = dataImage;
            this._default = defDataImage;
            this._symbolic = symbolic;
        }

        public Dictionary<int, byte[]> DataImage
        {
            get { return _dataImage; }
            set { _dataImage = value; }
        }

        public Dictionary<int, byte[]> DefDataImage
        {
            get { return _default; }
            set { _default = value; }
        }
        /// <summary>
        /// After this call the data image holds its own copy of the default image, so later
        /// edits do not change what the default column shows.
        /// </summary>
        public void SetToDefault()
        {
            // A new dictionary is assigned rather than the old one being cleared, so anyone still
            // holding the previous DataImage keeps it unchanged. Keys present only in the old
            // image are dropped, and null default entries stay null.
            this._dataImage = new Dictionary<int, byte[]>();
            foreach (KeyValuePair<int, byte[]> entry in this._default)
                this._dataImage[entry.Key] = (entry.Value != null) ? (byte[])entry.Value.Clone() : null;
        }

        public bool Symbolic
        {
            get
            {
                return this._symbolic;
            }
            set
            {
                _symbolic = value;
            }
        }
    }

    /// <summary>
    /// Label-only node that groups leaves under a name; it is never editable and shows text only in
    /// the parameter column.
    /// </summary>
    internal class UsrPrmGroupNode : ITreeTableNode
	{
        #region Variable Declaration

        /// <summary>
        /// Kept in step with _children by AddChild, the only method that adds to the list.
        /// </summary>
        protected int _childCount;
        protected List<ITreeTableNode> _children = new List<ITreeTableNode>();

		private string _value = string.Empty;

        #endregion

        #region Constructor

        public UsrPrmGroupNode(string name)
		{
			_value = name;
		}

        #endregion

        #region ITreeTableNode Members

        public void AddChild(ITreeTableNode node)
        {
            _children.Add(node);
            _childCount++;
        }

		public int ChildCount
		{
			get
			{
                return _childCount;
			}
		}

		public ITreeTableNode GetChild(int nIndex)
		{
			return _children[nIndex];
		}

		/// <summary>
		/// Returns -1 always, even for its own children, and Parent is null, so positions are never
		/// resolved through this node.
		/// </summary>
		public int GetIndex(ITreeTableNode node)
		{
			return -1;
		}

		public object GetValue(int nColumnIndex)
		{
			if (nColumnIndex == ConfigParameterUsrPrmTreeModel.COLIDX_PARAMETER)
				return _value;
			else
				return string.Empty;
		}

		public bool HasChildren
		{
			get
			{
                return (_childCount > 0);
			}
		}

		public bool IsEditable(int nColumnIndex)
		{
			return false;
		}

		public ITreeTableNode Parent
		{
			get
			{
				return null;
			}
		}

		public void SetValue(int nColumnIndex, object value)
		{
		}

		public void SwapChildren(int nIndex1, int nIndex2)
		{
		}

		#endregion
    }

    /// <summary>
    /// Leaf for one CIPParameter; it holds no bytes itself and reads or writes its value in the
    /// model's images at the key and offsets it was built with.
    /// </summary>
    internal class UsrPrmNode : ITreeTableNode
	{
        #region Variable Declaration

        private CIPParameter _param;
        private ConfigParameterUsrPrmTreeModel _model;
        /// <summary>
        /// Key into both DataImage and DefDataImage: the connection's list position, or 0.
        /// </summary>
        private int _iUsrParamIndex;
        /// <summary>
        /// Bit offset of the block that holds the parameter; it is divided by 8 to get a byte
        /// index, and in this file it is 0 or the proxy size times 8.
        /// </summary>
        private uint _uiBitOffset;
        /// <summary>
        /// Maps each enum value to its display string; it stays empty for parameters without an
        /// enum list.
        /// </summary>
        private System.Collections.Hashtable _cellItems = new System.Collections.Hashtable();

        #endregion

        #region Constructor

        public UsrPrmNode(ConfigParameterUsrPrmTreeModel model, CIPParameter param,int iUsrParamIndex, uint uiBitOffset)
        {
            _model = model;
            _param = param;
            _iUsrParamIndex = iUsrParamIndex;
            _uiBitOffset = uiBitOffset;
            // When enum values are duplicated, the first string seen is kept.
            if (param.enumtypelist != null)
            {
                _cellItems = new Hashtable(param.enumtypelist.Count);
                foreach (EnumType enumType in param.enumtypelist)
                {
                    if(!_cellItems.Contains(enumType.usEnumValue))
                        _cellItems.Add(enumType.usEnumValue, enumType.stEnumString);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converter for value-cell text. A leading minus is read as its own token and negated
        /// here, so "-5" gives -5; text whose next token is not an integer gives 0. The second
        /// argument is not read.
        /// </summary>
        public static long GetNumeric(string stvalue, bool bSigned)
        {
            IToken token = null; ulong lvalue = 0; bool bValueIsNegative = false; bool bNeg = false;
            Operator oper = Operator.Plus; bool bVarMinValues = false;

            IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stvalue, false, false, false, false);
            scanner.GetNext(out token);
            if (token.Type == TokenType.Operator
                && (scanner.GetOperator(token) == Operator.Minus))
            {
                bNeg = true;
                scanner.GetNext(out token);
            }
            if (token.Type == TokenType.Integer)
            {
                scanner.GetInteger(token, out lvalue, out bValueIsNegative, out oper, out bVarMinValues);
            }
            if (bNeg)
                return -(long)lvalue;
            else
                return (long)lvalue;
        }

        #endregion

        #region ITreeTableNode Members

        /// <summary>
        /// Leaves have no children, and GetChild throws.
        /// </summary>
        public int ChildCount
        {
            get
            {
                return 0;
            }
        }

        public ITreeTableNode GetChild(int nIndex)
        {

            throw new InvalidOperationException("No children are defined for this kind of node");
        }

        public int GetIndex(ITreeTableNode node)
        {
            return -1;
        }

        public object GetValue(int nColumnIndex)
        {
            switch (nColumnIndex)
            {
                case ConfigParameterUsrPrmTreeModel.COLIDX_PARAMETER:
                    return _param.stParameterName;
                case ConfigParameterUsrPrmTreeModel.COLIDX_MINVALUE:
                    // Enum parameters show an empty minimum and maximum, even if bounds are set.
                    if (_param.enumtypelist != null && _param.enumtypelist.Count > 0)
                        return string.Empty;
                    else if (_param.stMinimum != null) {
                        return _param.stMinimum;
                    } else {
                        return string.Empty;
                    }
                case ConfigParameterUsrPrmTreeModel.COLIDX_MAXVALUE:
                    if (_param.enumtypelist != null && _param.enumtypelist.Count > 0)
                        return string.Empty;
                    else if (_param.stMaximum != null) {
                        return _param.stMaximum;
                    } else {
                        return string.Empty;
                    }
                case ConfigParameterUsrPrmTreeModel.COLIDX_VALUE:
                    // The byte index is the block offset in bytes plus uiOffset divided by 8; e.g.
                    // bit offset 32 and uiOffset 16 give 4 + 2 = 6, and PrmDataUtil.GetValue reads
                    // the data type's width from there.
                    byte[] DataImage = _model.UsrPrm.DataImage[_iUsrParamIndex];
                    byte bVal = DataImage[(_uiBitOffset / 8) + (_param.uiOffset / 8)];
                    long iVal = 0;

                    DataType dataType = _param.GetDataTypeInfo();
                    iVal = PrmDataUtil.GetValue(DataImage, (_uiBitOffset / 8) + (_param.uiOffset / 8), dataType);
                    // Enum parameters become a fixed-choice cell. It lists strings when Symbolic
                    // is set and raw values otherwise, in the Hashtable's enumeration order.
                    if (_param.enumtypelist != null && _param.enumtypelist.Count > 0) {
                        // If building the choice list throws, the value falls through to the
                        // numeric cell below.
                        try
                        {
                            int selIdx = 0;
                            ArrayList cellItems = new ArrayList();
                            int i = 0;
                            foreach (DictionaryEntry entry in this._cellItems) {
                                if (this._model.Symbolic) {
                                    cellItems.Add(entry.Value);
                                }
                                else {
                                    cellItems.Add(entry.Key);
                                }
                                // The selection is the position of the entry equal to the low 16
                                // bits of the stored value; if none matches, the first item stays
                                // selected.
                                if ((ushort)entry.Key == (ushort)iVal) {
                                    selIdx = i;
                                }
                                i++;
                            }
                            return new FixedChoiceCellTreeTableViewCellData(selIdx, cellItems);
                        }
                        catch
                        {
                            //ignore
                        }
                    }

                    // The text follows the default's notation: with a "16#" default, 255 shows as
                    // "16#FF"; with a "2#" default, as "2#11111111"; with any other default, as
                    // plain decimal.
                    string val = string.Empty;
                    if (!string.IsNullOrEmpty(_param.stDefault)) {
                        if (_param.stDefault.StartsWith("16#"))
                        {
                            val = "16#" + Convert.ToString(iVal, 16).ToUpper();
                        }
                        else if (_param.stDefault.StartsWith("2#"))
                        {
                            val = "2#" + Convert.ToString(iVal, 2).ToUpper();
                        }
                    } 
                    if (string.IsNullOrEmpty(val)) {
                        val = iVal.ToString();
                    }

                    Controls.Controls.Range32CellTreeTableViewCellData range32CellData;
                    // The allowed range is taken from the signed or the unsigned bounds according
                    // to the data type, and GetNumeric is passed in to convert entered text.
                    if (this._param.GetDataTypeInfo().IsSigned)
                    {
                        range32CellData = new Controls.Controls.Range32CellTreeTableViewCellData(val, this._param.MinimumSignedValue, this._param.MaximumSignedValue, this._param.GetDataTypeInfo().IsSigned, new Controls.Controls.Range32CellTreeTableViewCellData.Range32ValueConverter(UsrPrmNode.GetNumeric));
                    }
                    else
                        range32CellData = new Controls.Controls.Range32CellTreeTableViewCellData(val, (long)this._param.MinimumUnsignedValue, (long)this._param.MaximumUnsignedValue, this._param.GetDataTypeInfo().IsSigned, new Controls.Controls.Range32CellTreeTableViewCellData.Range32ValueConverter(UsrPrmNode.GetNumeric));
                    return range32CellData;
                case ConfigParameterUsrPrmTreeModel.COLIDX_DATATYPE:
                    return _param.Datatype.ToDataTypeString();
                case ConfigParameterUsrPrmTreeModel.COLIDX_DEFAULTVALUE:
                    // Uses the same lookup and byte index as the value column, but on the default
                    // image.
                    byte[] DefDataImage = _model.UsrPrm.DefDataImage[_iUsrParamIndex];
                    byte defBVal = DefDataImage[(_uiBitOffset / 8) + (_param.uiOffset / 8)];
                    long defIVal = 0;

                    DataType defDataType = _param.GetDataTypeInfo();
                    defIVal = PrmDataUtil.GetValue(DefDataImage, (_uiBitOffset / 8) + (_param.uiOffset / 8), defDataType);
                    if (_param.enumtypelist != null && _param.enumtypelist.Count > 0) {
                        // A matching enum entry is returned as its string or its raw value,
                        // depending on Symbolic; with no match, the default falls through to
                        // numeric text.
                        foreach (DictionaryEntry entry in _cellItems) {
                            if ((ushort)entry.Key == defIVal) {
                                if (this._model.Symbolic) {
                                    return entry.Value;
                                }
                                else {
                                    return entry.Key;
                                }
                            }
                        }
                    }

                    string defVal = string.Empty;
                    if (!string.IsNullOrEmpty(this._param.stDefault)) {
                        if (this._param.stDefault.StartsWith("16#")) {
                            defVal = "16#" + Convert.ToString(defIVal, 16).ToUpper();
                        }
                        else if (this._param.stDefault.StartsWith("2#")) {
                            defVal = "2#" + Convert.ToString(defIVal, 2).ToUpper();
                        }
                    } 
                    if (string.IsNullOrEmpty(defVal)) {
                        defVal = defIVal.ToString();
                    }
                    return defVal;
                case ConfigParameterUsrPrmTreeModel.COLIDX_HELPSTRING:
                    return _param.stHelpString;
                default:
                    return null;
            }
        }

        public bool HasChildren
        {
            get
            {
                return false;
            }
        }

        public bool IsEditable(int nColumnIndex)
        {
            // Only the value cell of a writable parameter can be edited.
            if (nColumnIndex == ConfigParameterUsrPrmTreeModel.COLIDX_VALUE)
            {
                if (!_param.IsReadonly)
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        public ITreeTableNode Parent
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Only the value column is stored; calls for other columns do nothing.
        /// </summary>
        public void SetValue(int nColumnIndex, object value)
        {
            if (nColumnIndex == ConfigParameterUsrPrmTreeModel.COLIDX_VALUE)
            {
                byte[] DataImage = _model.UsrPrm.DataImage[_iUsrParamIndex];
                byte bVal = DataImage[(_uiBitOffset / 8) + (_param.uiOffset / 8)];
                long iVal = 0;
                // Numeric cells are parsed with the IEC converter; if it throws, iVal stays 0 and
                // 0 is written.
                if (typeof(Controls.Controls.Range32CellTreeTableViewCellData).IsAssignableFrom(value.GetType()))
                {
                    Controls.Controls.Range32CellTreeTableViewCellData data = (Controls.Controls.Range32CellTreeTableViewCellData)value;

                    _3S.ElreVia.Core.LanguageModel.IConverterFromIEC cfiec = APEnvironment.LanguageModelMgr.GetConverterFromIEC();
                    try
                    {
                        _3S.ElreVia.Core.LanguageModel.TypeClass baseType;
                        object retVal;
                        cfiec.GetInteger(data.Value, out retVal, out baseType);
                        iVal = Convert.ToInt64(retVal);
                    }
                    catch
                    {
                        //ignore
                    }
                }
                else if (this._param.enumtypelist != null && this._param.enumtypelist.Count > 0)
                {
                    // Otherwise an enum parameter expects a fixed-choice cell. In symbolic mode
                    // the selected string is mapped back to its value, where the last matching
                    // entry wins and iVal stays 0 if none matches; otherwise the selected item is
                    // the raw value.
                    FixedChoiceCellTreeTableViewCellData cell = (FixedChoiceCellTreeTableViewCellData)value;
                    if (this._model.Symbolic)
                    {
                        string val = (string)cell.Items[cell.Selection];
                        foreach (DictionaryEntry entry in _cellItems)
                        {
                            if ((string)entry.Value == val)
                            {
                                iVal = (ushort)entry.Key;
                            }
                        }

                    }
                    else
                    {
                        iVal = (ushort)cell.Items[cell.Selection];
                    }
                }

                DataType dataType = _param.GetDataTypeInfo();
                // Writes into the shared DataImage array at the same byte index GetValue reads,
                // then raises a change for this node so the view refreshes.
                PrmDataUtil.SetValue(DataImage, (_uiBitOffset / 8) + (_param.uiOffset / 8), dataType, iVal);
                this._model.RaiseChanged(new TreeTableModelEventArgs(this, ConfigParameterUsrPrmTreeModel.COLIDX_VALUE, this));
            }
        }

        public void SwapChildren(int nIndex1, int nIndex2)
        {
        }
        #endregion
    }
}
