using System;
using System.Text;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Zugriffsklasse auf die Codeposition
	/// </summary>
	/// WARNING: the code in the expression evaluator (visu!) depends on the internal knowledge of how this class storeds the information in a single long
    [TypeGuid("{9396B9A4-7FBE-41C6-A8AA-ACA7F0FDC04F}")]
    public class VisualSourcePosition : ICloneable, IVisualSourcePosition9, IVisualSourcePosition8, IVisualSourcePosition7, IVisualSourcePosition6, IVisualSourcePosition5, IVisualSourcePosition4, IVisualSourcePosition3, IVisualSourcePosition2, IVisualSourcePosition
    {
        #region Compiler Constants

        internal abstract class Constants
        {
            protected Constants() { }

            /// <summary>
            /// Bits 20..35 hold the 16-bit element number; ElementNumber shifts by 20 (5 + 15) to
            /// read and write it. Example: element 3 gives 3 &lt;&lt; 20 = 0x300000.
            /// </summary>
            public const long ElementNumberMask = 0x0000000FFFF00000; // zu fuehrenden Nullen beachten

            public abstract class GeneralSettings
            {
                protected GeneralSettings() { }
                // System settings - translated code will not use this
                public const long Mask =     0x0000F00000000000; // zu fuehrenden Nullen beachten
                public const long Compile =  0x0000100000000000; 
                public const long Settings = 0x0000200000000000;
            }

            public abstract class GeneralPosition
            {
                protected GeneralPosition() { }
                /// <summary>
                /// Bits 36..43 hold one position kind as a value, not as flags.
                /// IsGeneralPositionSet compares the whole field for equality, so
                /// VisualizationAnyGeneratedMethod (3) does not count as VisualizationInput (1) or
                /// ElementInput (2).
                /// </summary>
                public const long Mask =               0x00000FF000000000; // zu fuehrenden Nullen beachten
                public const long VisualizationInput = 0x0000001000000000;
                public const long ElementInput =       0x0000002000000000;
                public const long VisualizationAnyGeneratedMethod= 
                                                       0x0000003000000000;
                public const long ElementName =        0x0000005000000000; // displays the name and ID of the element
                public const long Element =            0x0000006000000000; // ID only

                public const long HotkeyInput =        0x0000007000000000; // operator control (hotkeys)
                public const long VisuInstantiation =  0x0000008000000000; //instantiation of local defined structs etc for element tooltip

                public const long VisuManagerGeneral = 0x0000009000000000; // needed for element projection in the 
                                                                           //language model
                public const long VisuMangerTextlist = 0x000000A000000000; //for element projection in the languagemodel
                public const long VisuBackground =     0x000000B000000000; //for element projection in the languagemodel
                public const long NextFree =           0x000000C000000000; //for new stuff


            }

            public abstract class PositionDetails
            {
                protected PositionDetails() { }
                // Details to global position
                public const long Mask               = 0x0000000000fffff;
                public const long Flags              = 0x00000000000f0000; // zu fuehrenden Nullen beachten

                public const long PositionMask       = 0x00000000000ffff;

                /// <summary>
                /// TypeNode, Hotkey_Key, Textlist_Font and VisuBackground_Color share the value
                /// 0x10000. They differ only by the general position they are read with, so each
                /// one is tested together with its general position.
                /// </summary>
                public const long TypeNode           = 0x00000000000010000;

                public const long Hotkey_Key = 0x00000000000010000;  // key in textlist
                public const long Hotkey_Action = 0x00000000000020000;  //action in textlist

                public const long Textlist_Font= 0x00000000000010000;  // textlist font pos
                public const long Textlist_Size = 0x00000000000020000; //textlist size pos

                public const long VisuBackground_Color= 0x00000000000010000;  // VisuBackground color
                public const long VisuBackground_Image = 0x00000000000020000; //VisuBackground image 

                public const long ElementSpecificPosition              = 0x00000000000040000; // reserved for the source position of the visu element type itself, e.g. the variables of a simple property
                /// <summary>
                /// Bits 4..15 hold the type node id (12 bits) and bits 0..3 hold the sub value.
                /// Both overlap PositionMask, so an element specific position or a manager position
                /// cannot hold them at the same time.
                /// </summary>
                public const long TypeNodeMask       = 0x0000000000000FFF0; // zu fuehrenden Nullen beachten
                public const long TypeNodeMask_SubValue = 0x000000000000000F; // zu fuehrenden Nullen beachten

                public const long ConversionValue     = 0x00000000000000001; // =SubValue (1) for preceeding Conversion; reserved here for possible TypeNodes
                public const long SubValue     = 0x00000000000000001; // if the position belongs to an element, and has no detail set,
                // it is a SubValue of the object (2) until further notice; reserved here for possible TypeNodes

                public abstract class ConfiguredInput
                {
                    protected ConfiguredInput() { }

                    /// <summary>
                    /// This equals Hotkey_Action and the other 0x20000 details. It is only
                    /// meaningful together with ElementInput, and ConfiguredInput checks both.
                    /// </summary>
                    public const long InputPosition = 0x00000000000020000; // == ConfiguredInput; reserved position detail for visu element input type (element index and action)
                    /// <summary>
                    /// Within the 16-bit position the event uses bits 12..15, the action bits 6..11
                    /// and the action data bits 0..5. The setters shift by 12, 6 and 0 to match.
                    /// </summary>
                    public const long EventMask       = 0x0000000000000F000;
                    public const long ActionMask       = 0x0000000000000FC0;
                    public const long ActionDataMask       = 0x0000000000000003F;
                }
            }

            public abstract class InputPosition
            {
                protected InputPosition() { }
                /// <summary>
                /// The input line occupies bits 16..35. Example: line 5 is stored as 5 &lt;&lt; 16
                /// = 0x50000.
                /// </summary>
                public const long Mask       = 0x0000000FFFFFFFFF;
                public const long LineMask   = 0x0000000FFFFF0000; // zu fuehrenden Nullen beachten
            }
        }

        #endregion

        #region IVisualSourcePosition2 Member

        #region internal constructors

        public VisualSourcePosition(long lSetValue)
        {
            _lSourcePosition = lSetValue;
        }

        public VisualSourcePosition()
        {
        }

        #endregion

        #region static methods

        /// <summary>
        /// Element indices outside the Int16 range are clamped, not wrapped. Example: 40000 becomes
        /// 32767, so it never aliases a negative element number.
        /// </summary>
        public static VisualSourcePosition GetCompilePositionForElement(
            PELTELOR.ElreVia.VisualElement.VisualElemIndexOrID elemIndexOrID)
        {
            // ensure range (for compilation now just limited to INT2)
            Int16 iWanted;
            if (elemIndexOrID._iElemIndexOrID < Int16.MinValue)
                iWanted = Int16.MinValue;
            else if (elemIndexOrID._iElemIndexOrID > Int16.MaxValue)
                iWanted = Int16.MaxValue;
            else
                iWanted = (Int16)elemIndexOrID._iElemIndexOrID;

            return new VisualSourcePosition()
            {
                CompilePosition = true,
                ElementNumber = iWanted
            };

        }

        /// <summary>
        /// returns the compile position pragma for a line of the visu input definition
        /// </summary>
        /// <param name="iLine"></param>
        /// <returns></returns>
        public static VisualSourcePosition GetCompilePositionForInputLine(int iLine)
        {
            return new VisualSourcePosition()
            {
                CompilePosition = true,
                VisuInputdefinition = true,
                VisuInputLine = iLine
            };
        }

        /// <summary>
        /// The range is matched with the element number mask, so every element number under the
        /// hotkey position falls into one range.
        /// </summary>
        public static void GetHotkeysRange(out long lStart, out long lMask)
        {
            lStart = Constants.GeneralPosition.HotkeyInput;
            lMask = Constants.ElementNumberMask;
        }

        /// <summary>
        /// Calculates the start and the mask for the instatiation of structuretypes etc. inside a certain visualisation (localy defined structuretype)
        /// </summary>
        /// <param name="lStart">Start of tye range</param>
        /// <param name="lMask">Mask for range</param>
        public static void GetVisuInstantiationRange(out long lStart, out long lMask)
        {
            lStart = Constants.GeneralPosition.VisuInstantiation;
            lMask = Constants.ElementNumberMask;
        }

        #endregion

        #region public properties

        public long Position
        {
            get { return _lSourcePosition; }
            set { _lSourcePosition = value; }
        }

        public bool CompilePosition
        {
            get { return this.IsGeneralSettingSet(Constants.GeneralSettings.Compile); }
            set { this.SetGeneralSetting(Constants.GeneralSettings.Compile, value); }
        }
        public void SetCompilePosition(bool bValue)
        {
            this.CompilePosition = bValue;
        }

        public bool SettingsPosition
        {
            get { return this.IsGeneralSettingSet(Constants.GeneralSettings.Settings); }
            set { this.SetGeneralSetting(Constants.GeneralSettings.Settings, value); }
        }

        [Obsolete("This property is obsolete and should not be used anymore because it does not provide any information that is relevant for the user. For that reason there is no replacement.")]
        public bool VisuInitMethod
        {
            get { return this.AnyGeneratedMethod; }
        }

        [Obsolete("This property is obsolete and should not be used anymore because it does not provide any information that is relevant for the user. For that reason there is no replacement.")]
        public bool VisuUpdateMethod
        {
            get { return this.AnyGeneratedMethod; }
        }

        internal bool AnyGeneratedMethod
        {
            get { return this.IsGeneralPositionSet(Constants.GeneralPosition.VisualizationAnyGeneratedMethod); }
            set { this.SetGeneralPosition(Constants.GeneralPosition.VisualizationAnyGeneratedMethod, value); }
        }

        /// <summary>
        /// Do not use for new implementation, use VisuInputLine instead
        /// </summary>
        public bool VisuInputdefinition
        {
            get { return this.IsGeneralPositionSet(Constants.GeneralPosition.VisualizationInput); }
            set { this.SetGeneralPosition(Constants.GeneralPosition.VisualizationInput, value); }
        }

        /// <summary>
        /// Returns true if the position is related to the definition of hotkeys in the visu
        /// </summary>
        public bool HotkeyPosition
        {
            get { return this.IsGeneralPositionSet(Constants.GeneralPosition.HotkeyInput); }
            set { this.SetGeneralPosition(Constants.GeneralPosition.HotkeyInput, value); }
        }

        /// <summary>
        /// Returns true if the position is related to an instantiation for example a structure type definition of a localdefinition in a visutype
        /// </summary>
        public bool IsInstantiationPosition
        {
            get { return this.IsGeneralPositionSet(Constants.GeneralPosition.VisuInstantiation); }
            set { this.SetGeneralPosition(Constants.GeneralPosition.VisuInstantiation, value); }
        }


        /// <summary>
        /// This is only valid in association with the HotkeyPosition property
        /// Returns true if the position is the hotkey for the definition of the key
        /// corresponds with the keyentry in a textlist if the textlist is not languagedependant
        /// </summary>
        public bool IsHotkeyKeyPosition
        {
            get
            {
                return this.HotkeyPosition && this.IsPositionDetailSet(Constants.PositionDetails.Hotkey_Key);
            }
            set
            {
                if (this.HotkeyPosition)
                {
                    if (value == true)
                        this.SetPositionDetail(Constants.PositionDetails.Hotkey_Key);
                    else
                        this.SetPositionDetail(0);
                }
            }
        }

        /// <summary>
        /// This is only valid in association with the HotkeyPosition property
        /// Returns true if the position is the hotkey for the definition of action which is triggered by the hotkey
        /// corresponds with the textvalue in a textlist if the textlist is not languagedependant
        /// </summary>
        public bool IsHotkeyActionPosition
        {
            get
            {
                return this.HotkeyPosition && this.IsPositionDetailSet(Constants.PositionDetails.Hotkey_Action);
            }
            set
            {
                if (this.HotkeyPosition)
                {
                    if (value == true)
                        this.SetPositionDetail(Constants.PositionDetails.Hotkey_Action);
                    else
                        this.SetPositionDetail(0);
                }
            }
        }

        /// <summary>
        /// returns true if the position is related to the visu manager
        /// </summary>
        public bool IsVisuManagerGeneralPosition
        {
            get { return this.IsGeneralPositionSet(Constants.GeneralPosition.VisuManagerGeneral); }
            set { this.SetGeneralPosition(Constants.GeneralPosition.VisuManagerGeneral, value); }
        }

        /// <summary>
        /// returns the manager type of the general position pragma
        /// </summary>
        public UInt16 VisuManagerGeneralPosition
        {
            get { return (UInt16)(_lSourcePosition & Constants.PositionDetails.Mask & Constants.PositionDetails.PositionMask); }
            set
            {
                // The 16-bit value replaces the whole position field and is not range checked,
                // because a UInt16 always fits the mask.
                _lSourcePosition &= ~Constants.PositionDetails.PositionMask;
                _lSourcePosition |= value;
            }
        }


        /// <summary>
        /// Rerturns true if the position is related to a used conversionfunction (for tooltips or auto-projects)
        /// .
        /// </summary>
        public bool IsSubValueConversion
        {
            get { return this.IsSubValueDetailSet(Constants.PositionDetails.ConversionValue); }
            set
            {
                if (value)
                    this.SetSubValueDetail(Constants.PositionDetails.ConversionValue);
                else
                    this.SetSubValueDetail(0);
            }
        }

        /// <summary>
        /// returns true if the position is related to the textlist manager
        /// </summary>
        public bool VisuManagerTextlistPosition
        {
            get { return this.IsGeneralPositionSet(Constants.GeneralPosition.VisuMangerTextlist); }
            set { this.SetGeneralPosition(Constants.GeneralPosition.VisuMangerTextlist, value); }
        }

        /// <summary>
        /// Returns true if the position is the property of the font name in the textlist
        /// </summary>
        public bool IsTextlistFontPosition
        {
            get
            {
                return this.VisuManagerTextlistPosition && this.IsPositionDetailSet(Constants.PositionDetails.Textlist_Font);
            }
            set
            {
                if (this.VisuManagerTextlistPosition)
                {
                    if (value == true)
                        this.SetPositionDetail(Constants.PositionDetails.Textlist_Font);
                    else
                        this.SetPositionDetail(0);
                }
            }
        }

        /// <summary>
        /// Returns true if the position is the property of the font size in the textlist
        /// </summary>
        public bool IsTextlistSizePosition
        {
            get
            {
                return this.VisuManagerTextlistPosition && this.IsPositionDetailSet(Constants.PositionDetails.Textlist_Size);
            }
            set
            {
                if (this.VisuManagerTextlistPosition)
                {
                    if (value == true)
                        this.SetPositionDetail(Constants.PositionDetails.Textlist_Size);
                    else
                        this.SetPositionDetail(0);
                }
            }
        }

        /// <summary>
        /// Sets a free position detail
        /// </summary>
        public void SetElementSpecificPosition(UInt16 usPosition)
        {
            // The details are erased first, because OR-ing into old bits would mix the new
            // position with the previous one. The ElementSpecificPosition flag is set last;
            // SetPositionDetail only touches the flag nibble, so the position stays intact.
            this.ErasePositionDetails();
            this._lSourcePosition |= usPosition;
            this.SetPositionDetail(Constants.PositionDetails.ElementSpecificPosition);
        }

        /// <summary>
        /// Returns true and the free position detail if the position is a elementspecific position
        /// </summary>
        public bool IsElementSpecificPosition(out UInt16 usPosition)
        {
            usPosition = 0;
            // Only the 0x40000 bit is tested, not the whole nibble, so any detail that includes
            // this bit reports as element specific.
            if ((_lSourcePosition & Constants.PositionDetails.ElementSpecificPosition) != 0)
            {
                usPosition = (UInt16)(_lSourcePosition & Constants.PositionDetails.PositionMask);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rerturns true if the position is related to a subvalue of the variable defined at this position
        /// </summary>
        public bool IsSubValue
        {
            get { return this.IsSubValueDetailSet(Constants.PositionDetails.SubValue); }
            set
            {
                if (value)
                    this.SetSubValueDetail(Constants.PositionDetails.SubValue);
                else
                    this.SetSubValueDetail(0);
            }
        }

        private bool IsPositionDetailSet(long lValue)
        {
            // This is an equality test on the whole flag nibble, so 0x10000 and 0x20000 exclude
            // each other. Passing 0 tests that no flag is set.
            return (_lSourcePosition & Constants.PositionDetails.Flags) == lValue;
        }

        private void SetPositionDetail(long lValue)
        {
            _lSourcePosition &= ~Constants.PositionDetails.Flags;
            _lSourcePosition |= lValue & Constants.PositionDetails.Flags;
        }

        private bool IsSubValueDetailSet(long lValue)
        {
            return (_lSourcePosition & Constants.PositionDetails.TypeNodeMask_SubValue) == lValue;
        }

        private void SetSubValueDetail(long lValue)
        {
            _lSourcePosition &= ~Constants.PositionDetails.TypeNodeMask_SubValue;
            _lSourcePosition |= lValue & Constants.PositionDetails.TypeNodeMask_SubValue;
        }

        /// <summary>
        /// returns true if the source position is an element name position.namedesignator
        /// </summary>
        public bool ElementName
        {
            get { return this.IsGeneralPositionSet(Constants.GeneralPosition.ElementName); }
            set { this.SetGeneralPosition(Constants.GeneralPosition.ElementName, value); }
        }
        /// <summary>
        /// Set / Erase the property to produce an Name position
        /// </summary>
        /// <param name="bValue">
        /// True - Set Name position
        /// False - rease Name position
        /// </param>
        public void SetElementName(bool bValue)
        {
            this.ElementName = bValue;
        }

        /// <summary>
        /// returns true if the source position is within generated code, that means, it is not the "name position"
        /// </summary>
        public bool GeneratedCode
        {
            get { return this.AnyGeneratedMethod || this.IsGeneralPositionSet(Constants.GeneralPosition.Element); }
        }

        /// <summary>
        /// gets or sets the elementnumber of the position
        /// </summary>
        public Int16 ElementNumber
        {
            get
            {
                // Outside an element reference the stored bits are ignored and -1 is returned. The
                // generated method position also counts as an element reference.
                if (this.IsElementReference())
                    return (Int16)((_lSourcePosition & Constants.ElementNumberMask) >> (5 + 15));
                return -1;
            }
            set
            {
                // If the position is not yet an element reference, it becomes Element. This
                // overwrites any other general position, such as input or hotkey, that was set
                // before.
                if (!this.IsElementReference())
                    this.SetGeneralPosition(Constants.GeneralPosition.Element, true);

                _lSourcePosition &= ~Constants.ElementNumberMask;
                // The value is masked to 16 bits before shifting, because otherwise a negative
                // Int16 would sign-extend into the general position and settings bits.
                _lSourcePosition |= (value & 0xffffL) << (5 + 15);
            }
        }

        public void SetElementNumber(Int16 iElementIndexOrID)
        {
            this.ElementNumber = iElementIndexOrID;
        }

        /// <summary>
        /// Die Position ist eine Typ-Kennzeichner
        /// Diese kommen innerhalb der generierten Strukturen vor, und erlauben die
        /// Verknuepfung von z.B. UpdateStatement und Struct-Element-Definition
        /// </summary>
        public bool IsTypeNodePosition
        {
            get
            {
                // Hotkey positions are excluded, because their key detail uses the same 0x10000
                // bit as TypeNode.
                return this.GeneratedCode && !this.HotkeyPosition && ((_lSourcePosition & Constants.PositionDetails.TypeNode) != 0);
            }
            set
            {
                if (this.GeneratedCode && !this.HotkeyPosition)
                {
                    // Setting or clearing this erases all 20 detail bits, including any type node
                    // id and sub value.
                    this.ErasePositionDetails();
                    if (value == true)
                        _lSourcePosition |= Constants.PositionDetails.TypeNode;
                }
            }
        }
        public Int16 TypeNodeId
        {
            get
            {
                if (this.IsTypeNodePosition)
                {
                    // The id is 12 bits and unsigned, so it reads back as 0..4095. A negative id
                    // written earlier comes back positive. Example: -2 is stored as 0xFFE and
                    // reads as 4094.
                    return (Int16)((_lSourcePosition & Constants.PositionDetails.TypeNodeMask) >> 4);
                }
                return -1;
            }
            set
            {
                // -1 is the sentinel for "no type node". It clears the details instead of storing
                // 0xFFF.
                if (value == -1)
                {
                    this.IsTypeNodePosition = false;
                    return;
                }
                // This must come before the id is written, because setting IsTypeNodePosition
                // erases the detail bits. If GeneratedCode is false, nothing is marked but the id
                // bits are still written.
                this.IsTypeNodePosition = true;
                Int16 iValue = (Int16)(value & 0xfff);
                _lSourcePosition &= ~Constants.PositionDetails.TypeNodeMask;
                _lSourcePosition |= (Int64)iValue << 4;
            }
        }

        public void SetTypeNodeId(Int16 id)
        {
            this.TypeNodeId = id;
        }

        public Int32 VisuInputLine
        {
            get
            {
                if (this.VisuInputdefinition)
                    return (Int32)(_lSourcePosition & Constants.InputPosition.LineMask) >> 16;
                return -1;
            }
            set
            {
                // Setting the line makes the position VisualizationInput, replacing any other
                // general position. The line is truncated to 20 bits.
                this.VisuInputdefinition = true;
                _lSourcePosition &= ~Constants.InputPosition.LineMask;
                // The int value is shifted as 32 bits before it is widened to long, so line bits
                // above bit 15 are lost. Only lines below 65536 survive unchanged.
                _lSourcePosition |= (value << 16) & Constants.InputPosition.LineMask;
            }
        }

        public bool ConfiguredInput
        {
            get
            {
                return this.CompilePosition && this.IsGeneralPositionSet(VisualSourcePosition.Constants.GeneralPosition.ElementInput) 
                    && ((_lSourcePosition & VisualSourcePosition.Constants.PositionDetails.ConfiguredInput.InputPosition) != 0);
            }
            set
            {
                if (this.CompilePosition)
                {
                    // Details are erased before ElementInput is set. With the value false, the
                    // general position stays as it was.
                    this.ErasePositionDetails();
                    if (value == true)
                    {
                        this.SetGeneralPosition(VisualSourcePosition.Constants.GeneralPosition.ElementInput, true);
                        _lSourcePosition |= VisualSourcePosition.Constants.PositionDetails.ConfiguredInput.InputPosition;
                    }
                }
            }
        }

        public bool VisuBackground
        {
            get { return this.IsGeneralPositionSet(VisualSourcePosition.Constants.GeneralPosition.VisuBackground); }
            set 
            { 
                SetGeneralPosition(VisualSourcePosition.Constants.GeneralPosition.VisuBackground, value);
            }
        }

        public bool IsVisuBackgroundColor
        {
            get
            {
                return this.VisuBackground && this.IsPositionDetailSet(Constants.PositionDetails.VisuBackground_Color);
            }
            set
            {
                if (this.VisuBackground)
                {
                    if (value == true)
                        this.SetPositionDetail(Constants.PositionDetails.VisuBackground_Color);
                    else
                        this.SetPositionDetail(0);
                }
            }
        }

        public bool IsVisuBackgroundImage
        {
            get
            {
                return this.VisuBackground && this.IsPositionDetailSet(Constants.PositionDetails.VisuBackground_Image);
            }
            set
            {
                if (this.VisuBackground)
                {
                    if (value == true)
                        this.SetPositionDetail(Constants.PositionDetails.VisuBackground_Image);
                    else
                        this.SetPositionDetail(0);
                }
            }
        }

        public void SetConfiguredInput(bool bValue)
        {
            this.ConfiguredInput = bValue;
        }
        public int ConfiguredInputActionNr
        {
            get
            {
                if(!this.ConfiguredInput)
                    return -1;
                return (int)((_lSourcePosition & VisualSourcePosition.Constants.PositionDetails.ConfiguredInput.ActionMask) >> 6);

            }
            set
            {
                // This ORs the value without clearing the field first, so it must be written once
                // per position. A second write merges the bits of both values.
                _lSourcePosition |= (value << 6) & VisualSourcePosition.Constants.PositionDetails.ConfiguredInput.ActionMask;
            }
        }

        public int ConfiguredInputEventNr
        {

            get
            {
                if(!this.ConfiguredInput)
                    return -1;
                return (int)((_lSourcePosition & VisualSourcePosition.Constants.PositionDetails.ConfiguredInput.EventMask) >> 12);

            }
            set
            {
                _lSourcePosition |= (value << 12) & VisualSourcePosition.Constants.PositionDetails.ConfiguredInput.EventMask;
            }
        }

        public int ConfiguredInputActionData
        {
            get
            {
                if (!this.ConfiguredInput)
                    return -1;
                return (int)(_lSourcePosition & VisualSourcePosition.Constants.PositionDetails.ConfiguredInput.ActionDataMask);

            }
            set
            {
                _lSourcePosition |= (value ) & VisualSourcePosition.Constants.PositionDetails.ConfiguredInput.ActionDataMask;
            }
        }

        public override string ToString()
        {
            // The branches are checked in order, so the first match decides the text. The line is
            // shown 1-based.
            if (this.VisuInputdefinition)
                return String.Format(((IEngine)APEnvironment.Engine).ResourceManager.GetString(typeof(Strings), "VisualSourcePosition_VisualizationInput_Pattern"), this.VisuInputLine + 1);
            else if (this.GeneratedCode)
                return String.Format(((IEngine)APEnvironment.Engine).ResourceManager.GetString(typeof(Strings), "VisualSourcePosition_ElementID_Pattern"), this.ElementNumber);
            else if (this.ConfiguredInput)
                return String.Format(((IEngine)APEnvironment.Engine).ResourceManager.GetString(typeof(Strings), "VisualSourcePosition_ElementIDInput_Pattern"), this.ElementNumber);
            else if (this.ElementName)
                return String.Format(((IEngine)APEnvironment.Engine).ResourceManager.GetString(typeof(Strings), "VisualSourcePosition_ElementIDName_Pattern"), this.ElementNumber);
            else if (this.HotkeyPosition)
                return PELTELOR.ElreVia.VisualObject.Strings.VisualSourcePosition_Hotkey;
            else if (this.VisuBackground)
                return PELTELOR.ElreVia.VisualObject.Strings.VisualSourcePosition_VisuBackground;
            return String.Empty;
        }

        public void SetVisuInputLine(int nLine)
        {
            this.VisuInputLine = nLine;
        }

        internal string PositionPragma
        {
            get
            {
                return "{p "+_lSourcePosition+"}";
            }
        }
        #endregion

        #region private attributes and methods

        private long _lSourcePosition;

        private bool IsGeneralSettingSet(long lVal)
        {
            // All bits of lVal must be present.
            return (_lSourcePosition & lVal) == lVal;
        }

        private void SetGeneralSetting(long lVal, bool bSet)
        {
           _lSourcePosition &= ~Constants.GeneralSettings.Mask;
           if (bSet)
                _lSourcePosition |= lVal & Constants.GeneralSettings.Mask;
         }

        private bool IsGeneralPositionSet(long lValPos)
        {
            return (_lSourcePosition & Constants.GeneralPosition.Mask) == lValPos;
        }

        private void SetGeneralPosition(long lValPos, bool bSet)
        {
            _lSourcePosition &= ~Constants.GeneralPosition.Mask;
            if (bSet)
                _lSourcePosition |= lValPos & Constants.GeneralPosition.Mask;
        }

        /// <summary>
        /// löscht die Datailangaben der SourcePosition
        /// beachtet allerdings auch eine evtl. Elementnr.
        /// </summary>
        private void ErasePositionDetails()
        {
            _lSourcePosition &= ~Constants.PositionDetails.Mask;
        }


        private bool IsElementReference()
        {
            // Only these four general positions carry an element number in bits 20..35.
            return this.IsGeneralPositionSet(Constants.GeneralPosition.VisualizationAnyGeneratedMethod) 
                || this.IsGeneralPositionSet(Constants.GeneralPosition.ElementInput)
                || this.IsGeneralPositionSet(Constants.GeneralPosition.ElementName)
                || this.IsGeneralPositionSet(Constants.GeneralPosition.Element); 
        }

        #endregion

        #endregion
        #region ICloneable Member

        public object Clone()
        {
            // Long is a value type, so the clone shares no state with the original.
            return new VisualSourcePosition(_lSourcePosition);
        }

        #endregion
    }
}
