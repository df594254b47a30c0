/*
 * Holds the properties of a single device parameter for the parameter pages, including its name,
 * value, type, index, bit range and access flags. GeneralParametersTable.AddNode reads its
 * Parameter link to check visibility and section and to walk sub-elements. Setting the data type
 * to BOOL in any casing fills in display texts for the values 0 and 1.
 */
using System.Collections;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ModulePages.GeneralParameters
{
    public class ParameterItem
    {
        private string        _dataType;
        private uint          _line;
        private uint          _index;
        private ushort        _subIndex;
        private uint          _size;
        private string        _name;     
        private string        _value;     
        private string        _default;    
        private string        _comment;     
        private string        _transition;
        private bool          _abortWhenError;
        private bool          _jumpLineWhenError;
        private uint          _jumpLine;
        private bool          _readOnly;
        private uint          _startBit;
        private uint          _endBit;
        private bool          _isMappable;
        private bool          _isWritable;
        private bool          _completeAccess;
        private bool          _dependsOnSlot;
        private bool          _dependsOnSlotGroup;
        private long          _parameterId;
        private bool          _isNoDownableParameter;
        private bool          _isSercos3;
        private int           _sercosChannel;
        private bool          _isSafetyMapping;

        private IParameter    _parameter;

        /// <summary>
        /// Sorted by key, so display texts come back in ascending value order regardless of
        /// insertion order.
        /// </summary>
        private SortedList _enumTexts = new SortedList();

        /// <summary>
        /// String fields start empty rather than null, and Transition starts as "PS"; number fields
        /// start at zero and flags at false.
        /// </summary>
        public ParameterItem()
        {
            _name = string.Empty;    
            _dataType = string.Empty;
            _value = string.Empty;   
            _default = string.Empty; 
            _comment = string.Empty; 
            _transition = "PS";      
        }

        /// <summary>
        /// The comparison ignores case, so "bool" and "Bool" also add the texts. SortedList.Add
        /// throws on duplicate keys, so assigning a BOOL type a second time fails, because keys 0
        /// and 1 are already present.
        /// </summary>
        public string DataType{set{_dataType = value; if (_dataType.ToUpperInvariant()=="BOOL"){_enumTexts.Add(0,"False");_enumTexts.Add(1,"True");}}get{return _dataType;}}
        public uint Line {set { _line = value; } get { return _line; }}
        public uint Index {set { _index = value; } get { return _index; }}
        public ushort SubIndex {set { _subIndex = value; } get { return _subIndex; }}
        public uint Size {set { _size = value; } get { return _size; }}
        public string Name {set { _name = value; } get { return _name; }}
        public string Value{set { _value = value; } get { return _value; }}
        public string Default{set { _default = value; } get { return _default; }}
        public string Comment{set { _comment = value; } get { return _comment; }}
        public string Transition{set { _transition = value; } get { return _transition; }}
        public bool AbortWhenError {set { _abortWhenError = value; } get { return _abortWhenError; }}
        public bool JumpLineWhenError {set { _jumpLineWhenError = value; } get { return _jumpLineWhenError; }}
        public uint JumpLine {set { _jumpLine = value; } get { return _jumpLine; }}
        public bool ReadOnly {set { _readOnly = value; } get { return _readOnly; }}
        public uint StartBit {set { _startBit = value; } get { return _startBit; }}
        public uint EndBit {set { _endBit = value; } get { return _endBit; }}
        public bool IsMappable {set { _isMappable = value; } get { return _isMappable; }}
        public bool IsWritable {set { _isWritable = value; } get { return _isWritable; }}
        public bool CompleteAccess {set { _completeAccess = value; } get { return _completeAccess; }}
        public bool DependsOnSlot {set { _dependsOnSlot = value; } get { return _dependsOnSlot; }}
        public bool DependsOnSlotGroup {set { _dependsOnSlotGroup = value; } get { return _dependsOnSlotGroup; }}
        public long ParameterId {set { _parameterId = value; } get { return _parameterId; }}
        public bool IsNoDownableParameter {set { _isNoDownableParameter = value; } get { return _isNoDownableParameter; }}
        public bool IsSercos3 {set { _isSercos3 = value; } get { return _isSercos3; }}
        public int SercosChannel {set { _sercosChannel = value; } get { return _sercosChannel; }}
        public bool IsSafetyMapping {set { _isSafetyMapping = value; } get { return _isSafetyMapping; }}
        /// <summary>
        /// Exposes the live list, so callers can add or change texts in this item directly.
        /// </summary>
        public SortedList HtEnumTexts {get { return _enumTexts; }}
        /// <summary>
        /// May be left null. GeneralParametersTable.AddNode reads it before any null check, so
        /// items passed there need it set.
        /// </summary>
        public IParameter Parameter {set { _parameter = value; } get { return _parameter; }}
    }
}
