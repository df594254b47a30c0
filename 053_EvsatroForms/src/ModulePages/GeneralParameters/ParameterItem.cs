/*
 * Holds the data behind one row of the general parameters table: its line and addressing (index,
 * sub-index, size), the value and default text, error-handling flags, access and mapping flags,
 * and the IParameter it came from. Every member is a plain property over a private field, apart
 * from DataType, whose setter also fills the enum-text list for a BOOL type. LoadNodeItens creates
 * one item per parameter and fills the members it finds, while the rest keep the defaults set by
 * the constructor.
 */
namespace Evsatro.Forms.ModulePages.GeneralParameters
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using _3S.ElreVia.DeviceObject;

    public class ParameterItem
    {
        /// <summary>
        /// Written by the DataType setter; starts as an empty string, not null.
        /// </summary>
        private string _dataType;

        /// <summary>
        /// Sequence number from LoadNodeItens, starting at 1 and counting parameters only.
        /// </summary>
        private uint _line;

        /// <summary>
        /// Filled by the loader from the "Index" sub-element through a UInt32 conversion.
        /// </summary>
        private uint _index;

        private UInt16 _subIndex;

        /// <summary>
        /// Declared uint, but the loader fills it through a UInt16 conversion, so loaded sizes fall
        /// in 0 to 65535.
        /// </summary>
        private uint _size;

        private string _name;

        /// <summary>
        /// Kept as unparsed text: either the "Value" sub-element or a plain parameter's own value.
        /// </summary>
        private string _value;

        private string _default;

        private string _comment;

        /// <summary>
        /// Starts as "PS" and is replaced only by an enumeration's visible name in the loader.
        /// </summary>
        private string _transition;

        /// <summary>
        /// Filled by the loader from "AbortIfError" through the converter's GetBoolean.
        /// </summary>
        private bool _abortWhenError;

        private bool _jumpLineWhenError;

        /// <summary>
        /// When JumpLineWhenError was already set as "Line" is read, the loader stores this target
        /// minus initialLine.
        /// </summary>
        private uint _jumpLine;

        /// <summary>
        /// Set by the loader from the parameter's readonly_ access right.
        /// </summary>
        private bool _readOnly;

        private uint _startBit;

        private uint _endBit;
        
        private bool _isMappable;

        private bool _isWritable;

        /// <summary>
        /// Set by the loader from "CompleteAccess", and false whenever that text does not parse as
        /// a boolean.
        /// </summary>
        private bool _completeAccess;

        private bool _dependsOnSlot;

        private bool _dependsOnSlotGroup;

        private long _parameterId;

        /// <summary>
        /// Copied from IParameter.Download by the loader.
        /// </summary>
        private bool _isNoDownableParameter;

        private bool _isSercos3;

        private int _sercosChannel;

        private bool _isSafetyMapping;

        private IParameter _parameter;

        /// <summary>
        /// Maps int keys to display texts; SortedList keeps them ordered by key, so 0 "False" comes
        /// before 1 "True".
        /// </summary>
        private SortedList _enumTexts = new SortedList();

        /// <summary>
        /// All string members start empty rather than null and Transition starts as "PS", so a
        /// freshly built item holds no null strings.
        /// </summary>
        public ParameterItem()
        {
            this._name = string.Empty;
            this._dataType = string.Empty;
            this._value = string.Empty;
            this._default = string.Empty;
            this._comment = string.Empty;
            this._transition = "PS";
        }

        public string DataType
        {
            get
            {
                return this._dataType;
            }

            // The comparison ignores case, so "bool" or "Bool" also adds the two texts. A null
            // value throws when it is upper-cased, and because SortedList.Add rejects an existing
            // key, setting a BOOL type twice on the same item throws ArgumentException. Setting a
            // different type later leaves the texts in place.
            set
            {
                this._dataType = value;
                if (this._dataType.ToUpperInvariant() == "BOOL")
                {
                    this._enumTexts.Add(0, "False");
                    this._enumTexts.Add(1, "True");
                }
            }
        }

        public uint Line
        {
            get
            {
                return this._line;
            }

            set
            {
                this._line = value;
            }
        }

        public uint Index
        {
            get
            {
                return this._index;
            }

            set
            {
                this._index = value;
            }
        }

        /// <summary>
        /// Sixteen bits wide, matching the UInt16 conversion the loader applies to "Subindex".
        /// </summary>
        public UInt16 SubIndex
        {
            get
            {
                return this._subIndex;
            }

            set
            {
                this._subIndex = value;
            }
        }

        public uint Size
        {
            get
            {
                return this._size;
            }

            set
            {
                this._size = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }

        public string Value
        {
            get
            {
                return this._value;
            }

            set
            {
                this._value = value;
            }
        }

        public string Default
        {
            get
            {
                return this._default;
            }

            set
            {
                this._default = value;
            }
        }

        public string Comment
        {
            get
            {
                return this._comment;
            }

            set
            {
                this._comment = value;
            }
        }

        public string Transition
        {
            get
            {
                return this._transition;
            }

            set
            {
                this._transition = value;
            }
        }

        public bool AbortWhenError
        {
            get
            {
                return this._abortWhenError;
            }

            set
            {
                this._abortWhenError = value;
            }
        }

        public bool JumpLineWhenError
        {
            get
            {
                return this._jumpLineWhenError;
            }

            set
            {
                this._jumpLineWhenError = value;
            }
        }

        /// <summary>
        /// Declared uint like Line, but the loader reads it through a UInt16 conversion.
        /// </summary>
        public uint JumpLine
        {
            get
            {
                return this._jumpLine;
            }

            set
            {
                this._jumpLine = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return this._readOnly;
            }

            set
            {
                this._readOnly = value;
            }
        }

        public uint StartBit
        {
            get
            {
                return this._startBit;
            }

            set
            {
                this._startBit = value;
            }
        }

        public uint EndBit
        {
            get
            {
                return this._endBit;
            }

            set
            {
                this._endBit = value;
            }
        }

        public bool IsMappable
        {
            get
            {
                return this._isMappable;
            }

            set
            {
                this._isMappable = value;
            }
        }

        public bool IsWritable
        {
            get
            {
                return this._isWritable;
            }

            set
            {
                this._isWritable = value;
            }
        }

        public bool CompleteAccess
        {
            get
            {
                return this._completeAccess;
            }

            set
            {
                this._completeAccess = value;
            }
        }

        public bool DependsOnSlot
        {
            get
            {
                return this._dependsOnSlot;
            }

            set
            {
                this._dependsOnSlot = value;
            }
        }

        public bool DependsOnSlotGroup
        {
            get
            {
                return this._dependsOnSlotGroup;
            }

            set
            {
                this._dependsOnSlotGroup = value;
            }
        }

        public long ParameterId
        {
            get
            {
                return this._parameterId;
            }

            set
            {
                this._parameterId = value;
            }
        }

        public bool IsNoDownableParameter
        {
            get
            {
                return this._isNoDownableParameter;
            }

            set
            {
                this._isNoDownableParameter = value;
            }
        }

        public bool IsSercos3
        {
            get
            {
                return this._isSercos3;
            }

            set
            {
                this._isSercos3 = value;
            }
        }

        public int SercosChannel
        {
            get
            {
                return _sercosChannel;
            }

            set
            {
                _sercosChannel = value;
            }
        }

        public bool IsSafetyMapping
        {
            get
            {
                return _isSafetyMapping;
            }

            set
            {
                _isSafetyMapping = value;
            }
        }

        /// <summary>
        /// Returns the live list itself, so entries a caller adds are seen by every other reader of
        /// this item.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1624:PropertySummaryDocumentationMustOmitSetAccessorWithRestrictedAccess", Justification = "TODO: Fix and remove this when possible.")]
        public SortedList HtEnumTexts
        {
            get
            {
                return this._enumTexts;
            }
        }

        /// <summary>
        /// The loader stores here the IParameter each item was built from, next to the values
        /// copied out of it.
        /// </summary>
        public IParameter Parameter
        {
            get
            {
                return this._parameter;
            }

            set
            {
                this._parameter = value;
            }
        }     
    }
}
