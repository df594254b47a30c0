/*
 * Defines a PID controller object in the project tree. It holds a declaration part, an
 * implementation part and a set of tuning, scaling, logging and chart settings, each kept through
 * attributed properties that control how it is stored and duplicated. GetLanguageModel is the main
 * path: it rebuilds the declaration and body texts from resource templates by substituting the
 * stored settings, then calls into PIDControlObjectFactory. After that it collects snippets from
 * the two parts and from child objects and writes them into a language-model XML string. The
 * MetaObject setter must run before GetLanguageModel or the template helpers, because they read
 * the meta object's name, project handle, parent and children. The constructor creates the
 * declaration part, and an engine customization can switch off automatic task association.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using System.Globalization;

using _3S.ElreVia.LibManObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ImplementationObject;
using _3S.ElreVia.PlcLogicObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.VarDeclObject;
using _3S.ElreVia.STObject;
using _3S.ElreVia.TextDocument;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.TaskConfig;

namespace Veltebex.PIDControl
{
    /// <summary>
    /// Summary description for PIDControlObject class.
    /// </summary>
    [TypeGuid("afce5171-c5f3-4a96-b658-02adc694cc61")]
    [StorageVersion("1.00.113.002")]
    public class PIDControlObject : GenericObject2, IPOUObject, ILanguageModelProvider
    {
        /// <summary>
        /// Returned by the Namespace property; PouNamespace holds the same GUID in string form.
        /// </summary>
        internal static readonly Guid PIDControlObjectNamespaceGuid = new Guid("{E5B60C93-5445-4e40-ADA9-CD9C005549B4}");
        /// <summary>
        /// Type GUID that the constructor passes to ComponentManager to create the declaration
        /// part.
        /// </summary>
        private static readonly Guid VarDeclObjectGuid = new Guid("A9ED5B7E-75C5-4651-AF16-D2C27E98CB94");
        private static readonly Guid STImplementationObjectGuid = new Guid("3B83B776-FB25-43b8-99F2-3C507C9143FC");
        private const string PouNamespace = "{E5B60C93-5445-4e40-ADA9-CD9C005549B4}";
        /// <summary>
        /// GetDeclaration puts this in front of the program template. The trailing newline keeps
        /// the template's first line separate from the attribute.
        /// </summary>
        private const string SubsequentAttribute = "{attribute 'subsequent'} \n";

        /// <summary>
        /// Interface of the object
        /// </summary>
        private IVarDeclObject _interface;
        /// <summary>
        /// MetaObject of the object
        /// At module instantiation of any component, this field is definitely NULL. This
        /// property could be used as a flag for first-time instantiation.
        /// </summary>
        private IMetaObject _metaObject;
        /// <summary>
        /// Implementation of the object
        /// </summary>
        private IImplementationObject _implementation;

        /// <summary>
        /// Create a new FB PID_PRO
        /// </summary>
        public PIDControlObject()
        {
            // The generator must exist before deserialization, because the UniqueIdGeneratorString
            // setter restores state into this instance rather than creating one.
            this._idGen = new LocalUniqueIdGenerator();
            // Assigning through the property instead of the field also makes this object the owner
            // of the new part.
            this.Interface = ComponentManager.Singleton.CreateInstance<IVarDeclObject>(VarDeclObjectGuid);

            // The as-cast yields null when the engine does not implement IEngine3, which skips the
            // customization lookup below.
            var engine = SystemInstances.Engine as IEngine3;
            IOEMCustomization oemSave = (engine != null) ? engine.OEMCustomization : null;
            // oemSave is null when the engine is not an IEngine3, and the default is then kept. The
            // default for AutomaticTask is true, and the customization can only turn it off.
            if (oemSave != null && oemSave.HasValue("PIDControl", "EnableAutomaticTaskAssociation"))
            {
                // Only an explicitly stored false changes anything; a stored true leaves the
                // default in place.
                if (!oemSave.GetBoolValue("PIDControl", "EnableAutomaticTaskAssociation"))
                {
                    this.AutomaticTask = false;
                }
            }
        }

        #region Functions not to CompilerObject
        /// <summary>
        /// Auxiliary method to get the interface name
        /// in Snippet
        /// </summary>
        /// <param name="stInterface"></param>
        /// <returns></returns>
        public static string GetInterfaceName(string stInterface)
        {
            IToken iToken = null;
            // Reads tokens until the first FUNCTION, FUNCTION_BLOCK, TYPE or PROGRAM operator and
            // returns the identifier right after it. For example, "FUNCTION_BLOCK PID_X VAR ..."
            // yields "PID_X". GetLanguageModel compares this name with the object name.
            IScanner iScan = SystemInstances.LanguageModelMgr.CreateScanner(stInterface, false, false, false, false);
            bool bstart = false;
            // bstart is tested first, so once the keyword is found no further token is consumed by
            // the loop; the next GetNext then reads the name.
            while ((!bstart) && (iScan.GetNext(ref iToken) != TokenType.Eof))
            {
                if (iToken.Type == TokenType.Operator)
                {
                    Operator iOpe = iScan.GetOperator(iToken);
                    switch (iOpe)
                    {
                        case Operator.Function:
                        case Operator.FunctionBlock:
                        case Operator.Type:
                        case Operator.Program: { bstart = true; break; }
                        default: { break; }
                    }
                }
            }
            // Null is returned when no keyword appears, when the keyword is the last token, or
            // when the keyword is followed by anything other than an identifier.
            if ((bstart) && (iScan.GetNext(ref iToken) == TokenType.Identifier))
            {
                return iScan.GetIdentifier(iToken);
            }
            return null;
        }
        #endregion

        #region IPOUObject Members

        /// <summary>
        /// Filled once from the meta object's SubObjectGuids in the MetaObject setter, and saved
        /// under "ChildObjectGuids".
        /// </summary>
        [DefaultSerialization("ChildObjectGuids")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        [StorageVersion("1.00.113.002")]
        private List<System.Guid> _childObjectGuids;
        /// <summary>
        /// Not serialized directly; its state goes through the UniqueIdGeneratorString property.
        /// </summary>
        private IUniqueIdGenerator _idGen;
        [DefaultSerialization("Implementation")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        [StorageVersion("1.00.113.002")]
        public IImplementationObject Implementation
        {
            get { return _implementation; }
            set
            {
                // The value is stored even when it is null, so assigning null clears the part. The
                // owner link is set only for a non-null part.
                if ((_implementation = value) != null)
                {
                    ((IEmbeddedObject)_implementation).OwnerObject = this;
                }
            }
        }

        [DefaultDuplication(DuplicationMethod.Clone)]
        [StorageVersion("1.00.113.002")]
        [DefaultSerialization("Interface")]
        public IVarDeclObject Interface
        {
            get { return this._interface; }
            set
            {
                // Unlike Implementation, the owner is set without a null check, so the value
                // assigned here must not be null.
                this._interface = value;
                ((IEmbeddedObject)this._interface).OwnerObject = this;
            }
        }

        [StorageVersion("1.00.113.002")]
        [DefaultSerialization("POULevel")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        private POULevel _pouLevel;
        public POULevel Level
        {
            get { return this._pouLevel; }
            set { this._pouLevel = value; }
        }

        [StorageVersion("1.21.101.010")]
        [DefaultSerialization("PidIndex")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        private int _pidIndex;
        /// <summary>
        /// GetImplementation writes this into &lt;ArrayIndex&gt;. It also writes it, in brackets,
        /// into &lt;ArrayIndexSp&gt; when SpVarName is empty.
        /// </summary>
        public int PidIndex
        {
            get { return this._pidIndex; }
            set { this._pidIndex = value; }
        }

        public bool CanRename
        {
            get { return true; }
        }



        public IEmbeddedObject[] EmbeddedObjects
        {
            // A new array is built on each call, declaration first and implementation second. The
            // second entry is null while Implementation is unset.
            get { return new IEmbeddedObject[] { Interface, Implementation }; }
        }

        /// <summary>
        /// Getter and Setter: MetaObject
        /// </summary>
        public IMetaObject MetaObject
        {
            get { return _metaObject; }
            set
            {
                // Storing the meta object first matters because everything below and
                // GetLanguageModel read it.
                _metaObject = value;

                // At module instantiation, this assignment has no effect becaus the Implementation
                // property is NULL.
                if (_implementation != null)
                {
                    ((IEmbeddedObject)_implementation).OwnerObject = this;
                }

                // if the instance knew about changes of the SubObjectGuids in the MetaObject,
                // the following special treatment wouldn't be necessary
                if (_childObjectGuids == null && _metaObject != null)
                {
                    // The array's elements are copied into a new list. This only happens while the
                    // list is null, so a list that was already loaded is kept.
                    _childObjectGuids = new List<Guid>(_metaObject.SubObjectGuids);
                }
            }
        }

        public Guid Namespace
        {
            // Constant for every instance; it does not depend on the meta object.
            get { return PIDControlObjectNamespaceGuid; }
        }

        #endregion

        public IUniqueIdGenerator UniqueIdGenerator
        {
            get { return this._idGen; }
        }

        [DefaultSerialization("UniqueIdGenerator")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        private string UniqueIdGeneratorString
        {
            // Storing converts the generator's state to text. Restoring reads that text back into
            // the generator the constructor created.
            get { return this._idGen.StoreToString(); }
            set { this._idGen.RestoreFromString(value); }
        }

        #region PID Properties
        private int _testVar = 50;
        [DefaultSerialization("TestVar")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int TestVar
        {
            get { return _testVar; }
            set { _testVar = value; }
        }

        /// <summary>
        /// An empty name makes GetImplementation use "SP" plus an indexed suffix instead of a named
        /// setpoint variable.
        /// </summary>
        private string _spVarName = "";
        [DefaultSerialization("SpVarName")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        [StorageVersion("1.00.113.002")]
        public string SpVarName
        {
            get { return _spVarName; }
            set { _spVarName = value; }
        }

        private int _logFileMaxSize = 1;
        [DefaultSerialization("LogFileMaxSize")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int LogFileMaxSize
        {
            get { return _logFileMaxSize; }
            set { _logFileMaxSize = value; }
        }

        private int _logSample = 1;
        [DefaultSerialization("LogSample")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int LogSample
        {
            get { return _logSample; }
            set { _logSample = value; }
        }

        /// <summary>
        /// Substituted verbatim for &lt;MyPvVar&gt;, so the placeholder default ends up in the
        /// generated code until it is changed.
        /// </summary>
        private string _pvVarName = "PV_VARIABLE_NAME";
        [DefaultSerialization("PvVarName")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        [StorageVersion("1.00.113.002")]
        public string PvVarName
        {
            get { return _pvVarName; }
            set { _pvVarName = value; }
        }

        /// <summary>
        /// Substituted verbatim for &lt;MyMvVar&gt; in the generated body.
        /// </summary>
        private string _mvVarName = "MV_VARIABLE_NAME";
        [DefaultSerialization("MvVarName")]
        [DefaultDuplication(DuplicationMethod.Clone)]
        [StorageVersion("1.00.113.002")]
        public string MvVarName
        {
            get { return _mvVarName; }
            set { _mvVarName = value; }
        }

        private double _pvRawMin = 0;
        [DefaultSerialization("PvRawMin")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double PvRawMin
        {
            get { return _pvRawMin; }
            set { _pvRawMin = value; }
        }

        private double _pvRawMax = 30000;
        [DefaultSerialization("PvRawMax")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double PvRawMax
        {
            get { return _pvRawMax; }
            set { _pvRawMax = value; }
        }

        private double _pvEngMin = 0;
        [DefaultSerialization("PvEngMin")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double PvEngMin
        {
            get { return _pvEngMin; }
            set { _pvEngMin = value; }
        }

        private double _pvEngMax = 100;
        [DefaultSerialization("PvEngMax")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double PvEngMax
        {
            get { return _pvEngMax; }
            set { _pvEngMax = value; }
        }

        private string _pvEngUnit = "";
        [DefaultSerialization("PvEngUnit")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public string PvEngUnit
        {
            get { return _pvEngUnit; }
            set { _pvEngUnit = value; }
        }

        private double _mvRawMin = 0;
        [DefaultSerialization("MvRawMin")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double MvRawMin
        {
            get { return _mvRawMin; }
            set { _mvRawMin = value; }
        }

        private double _mvRawMax = 30000;
        [DefaultSerialization("MvRawMax")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double MvRawMax
        {
            get { return _mvRawMax; }
            set { _mvRawMax = value; }
        }

        /// <summary>
        /// In milliseconds. GetImplementation divides it by 1000 and formats it with the invariant
        /// culture, so the default 100 becomes "0.1" with a point separator on any system locale.
        /// </summary>
        private int _sampleTime = 100;
        [DefaultSerialization("SampleTime")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int SampleTime
        {
            get { return _sampleTime; }
            set { _sampleTime = value; }
        }

        /// <summary>
        /// Written into the template as TRUE or FALSE: bool.ToString gives "True" or "False", which
        /// is then upper-cased.
        /// </summary>
        private bool _direct = false;
        [DefaultSerialization("Direct")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public bool Direct
        {
            get { return _direct; }
            set { _direct = value; }
        }

        /// <summary>
        /// GetLanguageModel passes this flag to both template helpers, so the log declarations and
        /// the log implementation are added or removed together.
        /// </summary>
        private bool _logEnabled = false;
        [DefaultSerialization("LogEnabled")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public bool LogEnabled
        {
            get { return _logEnabled; }
            set { _logEnabled = value; }
        }

        private bool _manual = true;
        [DefaultSerialization("Manual")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public bool Manual
        {
            get { return _manual; }
            set { _manual = value; }
        }

        private bool _pAction = true;
        [DefaultSerialization("PAction")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public bool PAction
        {
            get { return _pAction; }
            set { _pAction = value; }
        }

        private bool _iAction = false;
        [DefaultSerialization("IAction")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public bool IAction
        {
            get { return _iAction; }
            set { _iAction = value; }
        }

        private bool _dAction = false;
        [DefaultSerialization("DAction")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public bool DAction
        {
            get { return _dAction; }
            set { _dAction = value; }
        }

        /// <summary>
        /// The same value fills two placeholders, &lt;MyDerivP&gt; and &lt;MyDerivPV&gt;.
        /// </summary>
        private bool _derivPv = false;
        [DefaultSerialization("DerivPv")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public bool DerivPv
        {
            get { return _derivPv; }
            set { _derivPv = value; }
        }

        /// <summary>
        /// Starts as true; the constructor can set it to false from the engine customization.
        /// </summary>
        private bool _automaticTask = true;
        [DefaultSerialization("AutomaticTask")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public bool AutomaticTask
        {
            get { return _automaticTask; }
            set { _automaticTask = value; }
        }

        private int _axisXViewMode = 0;
        [DefaultSerialization("AxisXViewMode")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int AxisXViewMode
        {
            get { return _axisXViewMode; }
            set { _axisXViewMode = value; }
        }

        private int _axisYViewMode = 0;
        [DefaultSerialization("AxisYViewMode")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int AxisYViewMode
        {
            get { return _axisYViewMode; }
            set { _axisYViewMode = value; }
        }

        private int _pointsOnChartArea = 50;
        [DefaultSerialization("PointsOnChartArea")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int PointsOnChartArea
        {
            get { return _pointsOnChartArea; }
            set { _pointsOnChartArea = value; }
        }

        private int _xDisplacement = 5;
        [DefaultSerialization("XDisplacement")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int XDisplacement
        {
            get { return _xDisplacement; }
            set { _xDisplacement = value; }
        }

        /// <summary>
        /// Convert.ToInt32 returns an int, which widens to double, so the defaults are 0.0 here and
        /// 100.0 for YMax.
        /// </summary>
        private double _yMin = Convert.ToInt32(0);
        [DefaultSerialization("YMin")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double YMin
        {
            get { return _yMin; }
            set { _yMin = value; }
        }

        private double _yMax = Convert.ToInt32(100);
        [DefaultSerialization("YMax")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double YMax
        {
            get { return _yMax; }
            set { _yMax = value; }
        }

        private int _maxStoredPoints = 1000;
        [DefaultSerialization("MaxStoredPoints")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int MaxStoredPoints
        {
            get { return _maxStoredPoints; }
            set { _maxStoredPoints = value; }
        }

        private int _chartSampleTime = 100;
        [DefaultSerialization("ChartSampleTime")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public int ChartSampleTime
        {
            get { return _chartSampleTime; }
            set { _chartSampleTime = value; }
        }

        private double _mvAutoMin = 15;
        [DefaultSerialization("MvAutoMin")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double MvAutoMin
        {
            get { return _mvAutoMin; }
            set { _mvAutoMin = value; }
        }

        private double _mvAutoMax = 85;
        [DefaultSerialization("MvAutoMax")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double MvAutoMax
        {
            get { return _mvAutoMax; }
            set { _mvAutoMax = value; }
        }

        private double _pvAutoMin = 10;
        [DefaultSerialization("PvAutoMin")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double PvAutoMin
        {
            get { return _pvAutoMin; }
            set { _pvAutoMin = value; }
        }

        private double _pvAutoMax = 90;
        [DefaultSerialization("PvAutoMax")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.00.113.002")]
        public double PvAutoMax
        {
            get { return _pvAutoMax; }
            set { _pvAutoMax = value; }
        }
        #endregion

        #region IObject Members
        public bool AcceptsChildObject(Type childObjectType)
        {
            // Delegates to CommonPidControl. CheckRelationships also uses the parent check below.
            return CommonPidControl.AcceptsChildObject(childObjectType);
        }

        public bool AcceptsParentObject(IObject parentObject)
        {
            return CommonPidControl.AcceptsParentObject(parentObject);
        }

        public bool CheckName(string stName)
        {
            return CommonObject.CheckName(stName);
        }

        /// <summary>
        /// Returns 0 when there is no parent, when the parent is accepted, or when an unaccepted
        /// parent is not PLC logic. Returns -1 only for a PLC-logic parent that AcceptsParentObject
        /// rejects.
        /// </summary>
        public int CheckRelationships(IObject parentObject, IObject[] childObjects)
        {
            if (parentObject != null)
            {
                if (AcceptsParentObject(parentObject))
                {
                    return 0; // OK
                }
                else if (typeof(IPlcLogicObject).IsAssignableFrom(parentObject.GetType()))
                {
                    return -1; // Not allowed
                }
            }
            return 0; // OK
        }
        #endregion

        #region IGenericObject Members

        /// <summary>
        /// The declaration part is searched first. The implementation part is asked only when the
        /// declaration returns null, and both receive the same ref position and length.
        /// </summary>
        public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
        {
            string s = null;

            if (Interface != null)
            {
                s = Interface.GetContentString(ref nPosition, ref nLength, bWord);
            }
            if (s == null && Implementation != null)
            {
                s = Implementation.GetContentString(ref nPosition, ref nLength, bWord);
            }

            return s;
        }

        /// <summary>
        /// The result is the position text plus the part it came from, such as "&lt;pos&gt;
        /// (Impl)". Null is returned when neither part recognizes the position.
        /// </summary>
        public string GetPositionText(long nPosition)
        {
            string pos = null;
            string area = null;

            if (Interface != null)
            {
                pos = Interface.GetPositionText(nPosition);
                // area is set even if pos stays null; the implementation branch then overwrites
                // it, and the final check requires both values.
                area = "Decl";
            }
            if (pos == null && Implementation != null)
            {
                pos = Implementation.GetPositionText(nPosition);
                area = "Impl";
            }
            if (pos != null && area != null)
            {
                return string.Format("{0} ({1})", pos, area);
            }

            return null;
        }

        /// <summary>
        /// After the declaration part handles the rename, GetLanguageModel rewrites both texts with
        /// the new name. Its returned XML is discarded here, so the call is made only for that
        /// rewrite, and it throws if no meta object is set.
        /// </summary>
        public void HandleRenamed()
        {
            if (_interface != null)
            {
                _interface.HandleRenamed();
                GetLanguageModel();
            }
        }

        public string GetLanguageModel()
        {
            // Fails before any text is touched, because the name, project handle, parent and
            // children all come from the meta object. The lines below then replace both text
            // documents with freshly generated templates on every call.
            if (_metaObject == null)
            {
                throw new InvalidOperationException(Properties.Resources.ObjectDoesNotBelongToMetaException_Text);
            }

            (Interface as ITextVarDeclObject).TextDocument.Text = GetDeclaration(LogEnabled);

            (Implementation as ISTImplementationObject).TextDocument.Text = GetImplementation(LogEnabled);

            // Called after each regeneration and before the language model is built.
            PIDControlObjectFactory.HasPidAdded();
            PIDControlObjectFactory.UpdatePidRetainGVL();

            // When the sort below runs, the ordered GUIDs are written back into this same array,
            // so later loops see the new order.
            Guid[] arrchildguids = _metaObject.SubObjectGuids;

            // version check
            ICompilerVersionManager comVerMgr = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<ICompilerVersionManager>();
            // The name sort and the object-name attribute are used only when the compiler in use
            // is at least this version.
            Version Compiler33 = new Version(3, 3, 1, 0);
            if (comVerMgr.CompilerVersionToUse() >= Compiler33)
            {
                // vs. 3.3.1 need to sort such that PACK includes dependent texts identified before texts using them
                SortedDictionary<string, Guid> newGuids = new SortedDictionary<string, Guid>();
                // SortedDictionary orders the children by name with the default string comparer.
                // For example, children "LogData" and "Array" end up as Array, LogData. Add throws
                // if two children have the same name.
                foreach (Guid lmMetaObj in arrchildguids)
                {
                    IMetaObjectStub iMetaSubOG = SystemInstances.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, lmMetaObj);
                    newGuids.Add(iMetaSubOG.Name, lmMetaObj);
                }
                // Overwrites the array from index 0. The counts match because every child added
                // exactly one entry.
                newGuids.Values.CopyTo(arrchildguids, 0);
            }

            // check if all language model relevant objects are ready
            IObjectManager2 om2 = SystemInstances.ObjectMgr as IObjectManager2;
            // When the object manager does not implement IObjectManager2, the loaded check is
            // skipped and every child is read below.
            if (om2 != null)
            {
                foreach (Guid lmMetaObj in arrchildguids)
                {
                    IMetaObjectStub iMetaSubOG = SystemInstances.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, lmMetaObj);
                    if (typeof(IImplicitDeclarationSnippetProvider).IsAssignableFrom(iMetaSubOG.ObjectType))
                    {
                        if (!om2.IsObjectLoaded(iMetaSubOG.ProjectHandle, iMetaSubOG.ObjectGuid))
                        {
                            // Returns no model while any snippet-providing child is still
                            // unloaded. By this point the text documents have already been
                            // rewritten.
                            return null;
                        }
                    }
                }
            }

            Guid idAppObj = Guid.Empty;
            Guid idPlcLogic = Guid.Empty;

            // At most one of the two ids is set. A parent that is neither an application nor PLC
            // logic leaves both empty, and neither attribute is written.
            if (_metaObject.ParentObjectGuid != Guid.Empty)
            {
                IMetaObject metaObject = SystemInstances.ObjectMgr.GetObjectToRead(_metaObject.ProjectHandle, _metaObject.ParentObjectGuid);
                if (metaObject.Object is IApplicationObject)
                {
                    idAppObj = metaObject.ObjectGuid;
                }
                else if (metaObject.Object is IPlcLogicObject)
                {
                    idPlcLogic = metaObject.ObjectGuid;
                }
            }

            StringWriter strWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(strWriter);
            // Output shape: a language-model element with optional application-id, plclogic-id and
            // library-id attributes. It wraps one pou element with id and name, which contains
            // interface and body text elements.
            xmlWriter.WriteStartElement("language-model");
            if (idAppObj != Guid.Empty)
            {
                xmlWriter.WriteAttributeString("application-id", idAppObj.ToString());
            }
            if (idPlcLogic != Guid.Empty)
            {
                xmlWriter.WriteAttributeString("plclogic-id", idPlcLogic.ToString());
            }
            IProject iprojLib = SystemInstances.Engine.Projects.GetProjectByHandle(_metaObject.ProjectHandle);
            // The library-id attribute is written only when the object lives in a library project.
            if (iprojLib.Library)
            {
                xmlWriter.WriteAttributeString("library-id", iprojLib.Id);
            }
            xmlWriter.WriteStartElement("pou");
            xmlWriter.WriteAttributeString("id", XmlConvert.ToString(_metaObject.ObjectGuid));
            xmlWriter.WriteAttributeString("name", _metaObject.Name);
            StringBuilder sbInterface = new StringBuilder();
            StringBuilder sbBody = new StringBuilder();

            // Each part supplies both a declaration snippet and an implementation snippet. The
            // declaration snippets go to the interface text, the implementation snippets to the
            // body. Null snippets are left out.
            string idecl = ((ILanguageModelSnippetProvider)Interface).GetDeclarationSnippet();
            string docdecl = ((ILanguageModelSnippetProvider)Implementation).GetDeclarationSnippet();
            string idimpl = ((ILanguageModelSnippetProvider)Interface).GetImplementationSnippet();
            string docimpl = ((ILanguageModelSnippetProvider)Implementation).GetImplementationSnippet();

            if (idecl != null)
            {
                string attribute = string.Empty;

                // Unlike the earlier sort check, this one tolerates a missing version manager.
                if ((comVerMgr != null) && (comVerMgr.CompilerVersionToUse() >= Compiler33))
                {
                    // ILB Analizing POU header
                    string stName = GetInterfaceName(idecl);
                    // Case-insensitive comparison. If the declaration header says PID_X but the
                    // object is named PID_1, a line holding the ATTRIBUTE_OBJECT_NAME attribute
                    // with value PID_1 is placed before the declaration.
                    if ((stName != null) && (stName.ToUpper() != _metaObject.Name.ToUpper()))
                    {
                        // Identifier differ, add the attribute
                        string attributeover = string.Format("attribute '{0}' := '{1}'", CompileAttributes.ATTRIBUTE_OBJECT_NAME, _metaObject.Name);
                        attribute = "{" + attributeover + "}";

                        sbInterface.AppendFormat("{0}\r\n", attribute);
                    }
                }

                sbInterface.AppendFormat("{0}\r\n", idecl);
            }

            if (docdecl != null)
            {
                sbInterface.AppendFormat("{0}\r\n", docdecl);
            }
            if (idimpl != null)
            {
                sbBody.AppendFormat("{0}\r\n", idimpl);
            }
            if (docimpl != null)
            {
                sbBody.AppendFormat("{0}\r\n", docimpl);
            }

            // Children are visited in the order left by the sort. Each implicit declaration is
            // appended to the interface after both parts' declaration snippets.
            foreach (Guid g in arrchildguids)
            {
                IMetaObject iSubObj = SystemInstances.ObjectMgr.GetObjectToRead(_metaObject.ProjectHandle, g);
                if (iSubObj.Object is IImplicitDeclarationSnippetProvider)
                {
                    string subsnippet = ((iSubObj.Object) as IImplicitDeclarationSnippetProvider).GetImplicitDeclarationSnippet();
                    if (subsnippet != null)
                    {
                        sbInterface.AppendFormat("{0}\r\n", subsnippet);
                    }
                }
            }

            // WriteElementString escapes the snippet text, so characters such as < in the code
            // stay valid XML.
            xmlWriter.WriteElementString("interface", sbInterface.ToString());
            xmlWriter.WriteElementString("body", sbBody.ToString());

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            // Closing flushes the XML writer, which must happen before the StringWriter is read.
            xmlWriter.Close();
            return strWriter.ToString();
        }

        /// <summary>
        /// Looks for a task configuration only when the parent is an application whose own parent
        /// is PLC logic. It returns the application's first task-configuration child, or null in
        /// every other case.
        /// </summary>
        private ITaskConfigObject GetTaskConfig()
        {
            ITaskConfigObject iTask = null;

            // Requires the meta object to be set and to have a parent.
            IMetaObjectStub iMetaDeviceParent = SystemInstances.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, _metaObject.ParentObjectGuid);

            IMetaObject iMetaDevice = null;
            IPlcLogicObject iPlcLogicApp = null;
            if (typeof(IApplicationObject).IsAssignableFrom(iMetaDeviceParent.ObjectType))
            {

                iMetaDevice = SystemInstances.ObjectMgr.GetObjectToRead(_metaObject.ProjectHandle, _metaObject.ParentObjectGuid);
                if (iMetaDevice != null)
                {
                    IMetaObject iMetaControllerParent = SystemInstances.ObjectMgr.GetObjectToRead(_metaObject.ProjectHandle, iMetaDevice.ParentObjectGuid);
                    if (iMetaControllerParent != null)
                    {
                        iPlcLogicApp = iMetaControllerParent.Object as IPlcLogicObject;
                    }
                }

                if (iPlcLogicApp == null)
                {
                    return null;
                }

                // The break keeps the first task-configuration child in SubObjectGuids order.
                foreach (Guid idSubObj in iMetaDevice.SubObjectGuids)
                {
                    if (typeof(ITaskConfigObject).IsAssignableFrom(SystemInstances.ObjectMgr.GetMetaObjectStub(_metaObject.ProjectHandle, idSubObj).ObjectType))
                    {
                        iTask = SystemInstances.ObjectMgr.GetObjectToRead(_metaObject.ProjectHandle, idSubObj).Object as ITaskConfigObject;
                        break;
                    }
                }
            }

            return iTask;
        }


        #endregion


        #region Helpers

        // Gets snippet with added line numbers
        // should be only applied for non-empty snippets
        private static string GetSnippetWithLineNumbers(string snippet)
        {
            // Null or empty input is returned unchanged instead of being numbered.
            if (string.IsNullOrEmpty(snippet))
                return snippet;
            // Splitting on either character with RemoveEmptyEntries drops blank lines.
            // "a\r\n\r\nb" gives two lines, so numbers count only non-empty lines.
            string[] lines = snippet.Split(new char[2] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            StringBuilder snippetBuilder = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                snippetBuilder.AppendFormat("{{p {0}}}{1}{2}", (i + 1), lines[i].Trim(), Environment.NewLine);
            }

            return snippetBuilder.ToString();
        }

        private string GetDeclaration(bool logCode)
        {
            // The attribute prefix comes before the template, so it always precedes the program
            // header.
            string pidDecl = SubsequentAttribute + Properties.Resources.ProgramDeclaration;
            string logDcl = logCode ? Properties.Resources.LogDeclaration : "";
            string logDclRetain = logCode ? Properties.Resources.LogDeclarationRetain : "";

            // With logging off, both log placeholders become empty. <PidName> takes the meta
            // object's name, so the meta object must be set first.
            string decl = pidDecl.Replace("<LogDeclaration>", logDcl).Replace("<LogDeclarationRetain>", logDclRetain).Replace("<PidName>", MetaObject.Name);

            return decl;
        }

        private string GetImplementation(bool logCode)
        {
            string pidImpl = Properties.Resources.ProgramImprementationArray;

            // Refreshes _numPIDControl from the primary project before the substitutions.
            PIDControlCounter();

            // Replace substitutes every occurrence of each placeholder. For example, with
            // SpVarName empty and PidIndex 3, <MySpVar> becomes "SP" and <ArrayIndexSp> becomes
            // "[3]"; with SpVarName "Setpoint", <ArrayIndexSp> becomes empty. <LogImplementation>
            // is inserted before <ArrayIndex> is replaced, so any <ArrayIndex> inside the log text
            // is filled as well.
            string impl = pidImpl.Replace("<MySpVar>", SpVarName == "" ? "SP" : SpVarName).Replace("<ArrayIndexSp>", (SpVarName != "") ? "" : "[" + _pidIndex.ToString() + "]").Replace("<MyPvVar>", PvVarName).Replace("<MyMvVar>", MvVarName).Replace("<MyEnableP>", PAction.ToString().ToUpper()).Replace("<MyEnableI>", IAction.ToString().ToUpper()).Replace("<MyEnableD>", DAction.ToString().ToUpper()).Replace("<MyDerivP>", DerivPv.ToString().ToUpper()).Replace("<MySampleTime>", (((float)SampleTime) / 1000).ToString(CultureInfo.InvariantCulture)).Replace("<MyDirect>", Direct.ToString().ToUpper()).Replace("<MyDerivPV>", DerivPv.ToString().ToUpper()).Replace("<LogImplementation>", logCode ? Properties.Resources.LogImplementation : "").Replace("<ArrayIndex>", _pidIndex.ToString());

            return impl;
        }

        private int _numPIDControl = 0;
        /// <summary>
        /// Counts the non-null PIDControlObject instances in the primary project, which may be a
        /// different project from the one holding this object, and also stores the count in
        /// _numPIDControl.
        /// </summary>
        public int PIDControlCounter()
        {
            _numPIDControl = 0;
            foreach (PIDControlObject pid in ObjectMgrHelper.FindAllObjects<PIDControlObject>(SystemInstances.Engine.Projects.PrimaryProject.Handle, null))
            {
                if (pid != null)
                    _numPIDControl++;
            }
            return _numPIDControl;
        }
        #endregion

        /// <summary>
        /// Watchdog time, in milliseconds, of the PID task the object's sample time maps to.
        /// </summary>
        private int _watchDogTime = DefaultPIDParameters.WatchDogTime;
        /// <summary>
        /// Marked with the same storage version as PidIndex, not the one used by the other
        /// settings.
        /// </summary>
        [DefaultSerialization("WatchDogTime")]
        [DefaultDuplication(DuplicationMethod.Copy)]
        [StorageVersion("1.21.101.010")]
        public int WatchDogTime
        {
            get { return _watchDogTime; }
            set { _watchDogTime = value; }
        }
    }
}
