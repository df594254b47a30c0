using System;
using System.Collections;

using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core.Object;
using PELTELOR.ElreVia.Core.Expression;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.ConvertedIECCode;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation;

namespace PELTELOR.ElreVia.VisuGenerated.Assignments
{
    /// <summary>
    /// Specifies the parameter and the value of a parameter
    /// of a frame to be visualized. For internal use only.
    /// </summary>
    [TypeGuid("{3E641C15-AD94-4728-B784-C6D02FB6A5ED}")]
    class FrameParameterAssignment : IFrameParameterAssignment3
    {
        [NonSerialized()] private string _stParameter;
        [NonSerialized()] private string _stValue;
        [NonSerialized()] private bool _bAlreadyQualified = false;         //Used when copying the Frame (when plcelem is used 2 times in vobject)
        [NonSerialized()] private BasicTypeNodeFlags _parameterType;
        [NonSerialized()] private TypeClass _typeClass = TypeClass.Nothing;
        [NonSerialized()] private string _stType = String.Empty;

        //Optional. Required only for copy and paste
        [NonSerialized()] private long _lTypeNodeCRCId = -1;
        [NonSerialized()] private short _sTypeNodeId;


        //for serialization
        public FrameParameterAssignment()
        {
        }

        /// <summary>
        /// Built from a type node: value is stringified and the node's CRC id and id are kept so a
        /// pasted copy can be related back to its node. Throws on null because every member of the
        /// node is read.
        /// </summary>
        internal FrameParameterAssignment(IBasicTypeNode2 btn)
        {
            if (btn == null)
            {
                throw new ArgumentNullException("btn");
            }

            // The two-part Initialize leaves IECType empty and Class at TypeClass.Nothing; only
            // the overload taking stType derives the class.
            this.Initialize(btn.Name, btn.Value.ToString(), btn.Flags);
            this._lTypeNodeCRCId = btn.CRCIdNumber;
            this._sTypeNodeId = btn.IdNumber;
        }

        /// <summary>
        /// Leaves the type node ids at their defaults: TypeNodeCRCId stays -1 and TypeNodeId stays
        /// 0.
        /// </summary>
        internal FrameParameterAssignment(string stParameter, string stValue, BasicTypeNodeFlags parameterType)
        {
            this.Initialize(stParameter, stValue, parameterType);
        }

        internal FrameParameterAssignment(string stParameter, string stValue, BasicTypeNodeFlags parameterType, string stType)
        {
            this.Initialize(stParameter, stValue, parameterType, stType);
        }

        #region IFrameParameterAssignment Members

        /// <summary>
        /// The name of the parameter.
        /// </summary>
        public string Parameter
        {
            get { return _stParameter; }
        }

        /// <summary>
        /// The value of the parameter.
        /// </summary>
        public string Value
        {
            get { return _stValue; }
            set { _stValue = value; }
        }

        /// <summary>
        /// The type of the parameter.
        /// </summary>
        public BasicTypeNodeFlags Type
        {
            get { return _parameterType; }
        }

        /// <summary>
        /// The IEC type of the parameter (including dimension of arrays).
        /// </summary>
        public String IECType
        {
            get { return _stType; }
        }

        #endregion




        #region IFrameParameterAssignment3 Members






        /// <summary>
        /// The TypeClass of the parameter.
        /// </summary>
        internal TypeClass Class
        {
            get { return _typeClass; }
            set { _typeClass = value; }
        }

        /// <summary>
        /// Indices/components already qualified with 'base'
        /// </summary>
        internal bool AlreadyQualified
        {
            get { return _bAlreadyQualified; }
            set { _bAlreadyQualified = value; }
        }


        #endregion

        public override string ToString()
        {
            string stValue = _stValue;
            // An empty value is shown as "(null)" too, so "p := (null) (Input)" does not tell null
            // from empty.
            if (String.IsNullOrEmpty(_stValue))
            {
                stValue = "(null)";
            }
            return String.Format("{0} := {1} ({2})", _stParameter, stValue, _parameterType);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="stName">The name of the parameter.</param>
        /// <param name="stValue">The value of the parameter.</param>
        /// <param name="type">The type of the parameter.</param>
        public void Initialize(string stName, string stValue, BasicTypeNodeFlags type)
        {
            _stParameter = stName;
            _stValue = stValue;
            _parameterType = type;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="stName">The name of the parameter.</param>
        /// <param name="stValue">The value of the parameter.</param>
        /// <param name="type">The type of the parameter.</param>
        /// <param name="stType">The type of the parameter as returned by TypeNode().SearchParserPath().</param>
        public void Initialize(string stName, string stValue, BasicTypeNodeFlags type, string stType)
        {
            _stParameter = stName;
            _stValue = stValue;
            _parameterType = type;
            _stType = stType;
            _typeClass = VisualisationParameters.DetermineType(stType);
        }

        /// <summary>
        /// Sets the Value property.
        /// </summary>
        /// <param name="stValue"></param>
        public void SetValue(string stValue)
        {
            _stValue = stValue;
        }
        /// <summary>
        /// Sets the TypeClass property
        /// </summary>
        /// <param name="typeClass">The type class of the parameter.</param>
        public void SetTypeClass(TypeClass typeClass)
        {
            _typeClass = typeClass;
        }

        public long TypeNodeCRCId
        {
            get { return _lTypeNodeCRCId; }
        }
        public short TypeNodeId
        {
            get { return _sTypeNodeId; }
        }
    }

    /// <summary>
    /// Implements a variable in a visualisation that is updated.
    /// </summary>
    [TypeGuid("{128A5630-15DB-4718-9CE2-2D4DD7120BA8}")]
    class UpdateAssignment : Assignment, IUpdateAssignment, IUpdateAssignment3
    {
        [NonSerialized()]
        private PELTELOR.ElreVia.VisuGenerated.Online.VisuOnlineExpression _visuOnlineExpression;

        /// <summary>
        /// Only a string argument produces a populated copy; any other value, including null,
        /// returns a blank UpdateAssignment with no online expression.
        /// </summary>
        public override IAssignment CreateCopy(object value)
        {
            UpdateAssignment assgmntRVal = new UpdateAssignment();

            //make a copy of online expression as well
            string stExpression = null;
            // The string is the expression text for the copied online expression; id, path and
            // value are taken from this instance.
            if ((value != null) && (value is string))
            {
                stExpression = (string)value;

                //init new obj
                assgmntRVal._lId = this._lId;
                assgmntRVal._stCompletePath = this._stCompletePath;
                assgmntRVal._value = this._value;
                // Throws NullReferenceException if this instance was never initialized with an
                // online expression.
                assgmntRVal._visuOnlineExpression = this._visuOnlineExpression.CreateCopy(stExpression);
            }

            return assgmntRVal;
        }

        internal PELTELOR.ElreVia.VisuGenerated.Online.VisuOnlineExpression VisuOnlineExpression
        {
            get { return _visuOnlineExpression; }
        }

        /// <summary>
        /// Implementation of IUpdateAssignment.
        /// </summary>
        public void ResumeMonitoring()
        {
            // Null check so suspend and resume are harmless on instances with no online
            // expression, such as blank copies or ones made for serialization.
            if (_visuOnlineExpression != null)
            {
                _visuOnlineExpression.Resume();
            }
        }

        /// <summary>
        /// Implementation of IUpdateAssignment.
        /// </summary>
        public void SuspendMonitoring()
        {
            if (_visuOnlineExpression != null)
            {
                _visuOnlineExpression.Suspend();
            }
        }

        public void Initialize(Guid gdOnlineApplication, long lId
            , object value, string stCompletePath, IVisualisationIEC visualisationIEC
            , IVisuMessageManager messageManager, IVisualizationData visualizationData, long lSourcePosition
            , PELTELOR.ElreVia.Core.LanguageModel.TypeClass resultType, bool bIgnoreOnlineExpressionErrors
            , bool bExpressionAllowed, string stType)
        {
            // Base fields must be set first; value must not be null because its string form
            // becomes the online expression text.
            Initialize(lId, value, stCompletePath, bExpressionAllowed, lSourcePosition, stType);
            _visuOnlineExpression = new PELTELOR.ElreVia.VisuGenerated.Online.VisuOnlineExpression(
                gdOnlineApplication, value.ToString(), visualisationIEC, messageManager
                , (VisualizationData)visualizationData, lSourcePosition, resultType, bIgnoreOnlineExpressionErrors);
        }
        public void Initialize(Guid gdOnlineExpression, long lId, object value
            , string stCompletePath, bool bExpressionAllowed, long lSourcePosition, string stType)
        {
            // Kept only to satisfy the interface; every call throws.
            throw new InvalidOperationException("Method UpdateAssignment.Initialize(Guid, long, object, string, bool, long, string) is no longer supported");
        }
        public void Initialize(long lId, object value, string stCompletePath
            , IVisualizationData visualizationData, bool bExpressionAllowed, long lSourcePosition, string stType)
        {
            Initialize(lId, value, stCompletePath, bExpressionAllowed, lSourcePosition, stType);
            // A non-VisualizationData argument is passed as null by the as-cast.
            _visuOnlineExpression = new PELTELOR.ElreVia.VisuGenerated.Online.VisuOnlineExpression(value, visualizationData as VisualizationData);
        }
    }

    /// <summary>
    /// Implements a variable in a visualisation that is an element of an array.
    /// </summary>
    [TypeGuid("{879DFC79-163A-40B9-9961-DDB27569308A}")]
    class ArrayUpdateAssignment : UpdateAssignment
    {
        [NonSerialized()]
        private object _arrayElement;
        [NonSerialized()]
        private string _stKey;

        /// <summary>
        /// Used in serialization by .net : for inner serialization 
        /// </summary>
        public ArrayUpdateAssignment()
        {
        }

        /// <summary>
        /// arrayElement receives the monitored value under stKey in HandleArrayAssignments, and
        /// only when it implements IGenericSetterProvider.
        /// </summary>
        public ArrayUpdateAssignment(object arrayElement, string stKey)
        {
            _arrayElement = arrayElement;
            _stKey = stKey;
        }

        /// <summary>
        /// An element of this array is updated.
        /// </summary>
        public object ArrayElement
        {
            get { return _arrayElement; }
        }


        /// <summary>
        /// A key/index for ArrayElement.
        /// </summary>
        public string Key
        {
            get { return _stKey; }
        }
    }

    /// <summary>
    /// Splits update assignments into plain values returned in a table and array element values
    /// written in place; each pass reports only its own first error.
    /// </summary>
    sealed class UpdateAssignments
    {
        IUpdateAssignment[] assignments;
        internal IUpdateAssignment[] Assignments
        {
            get { return assignments; }
            set { assignments = value; }
        }

        /// <summary>
        /// Returns a hashtable where IAssignment.Id is the key and the value monitored from the target.
        /// </summary>
        /// <param name="updateAssignments">This array may contain different AssignmentClasses. If one expression cannot be interpreted, an
        /// error occures.</param>
        /// <param name="lErrorCode">Error code of first UpdateAssignment where the online expression has an error.</param>
        internal static Hashtable GetAssignments(
            IUpdateAssignment[] updateAssignments
            , IGlobalContext globalContext
            , IElementErrorHandling errorHandling
            , out long lErrorCode)
        {
            // Zero means no error; once set, later failing assignments do not replace it.
            uint uiErrorCode = 0u;
            Hashtable htAssignments = new Hashtable();

            //Monitor the calculated expression.
            if (updateAssignments != null)
            {
                for (int i = 0; i < updateAssignments.Length; i++)
                {
                    // Checked first because ArrayUpdateAssignment derives from UpdateAssignment
                    // and would otherwise fall into the last branch.
                    if (updateAssignments[i] as ArrayUpdateAssignment != null)
                    {
                        // Handled separately in HandleArrayAssignments
                        continue;
                    }

                    //Get value from variable where variable path has already conversion done (Expression is not 
                    //involved here, as Expression has been taken only at the time of targeting.)
                    //Visualization element error code is taken from first UpdateAssignment where expression
                    //cannot be interpreted.
                    else if (updateAssignments[i] as ErrorUpdateAssignment != null)
                    {
                        // Unlike the other branches this overwrites any earlier code, so the last
                        // ErrorUpdateAssignment wins over earlier errors.
                        uiErrorCode = ((ErrorUpdateAssignment)updateAssignments[i]).ErrorCode;
                    }
                    else if (updateAssignments[i] as VariableWithConversionUpdateAssignment != null)
                    {
                        VariableWithConversionUpdateAssignment varUpdateAssgmnt = updateAssignments[i] as VariableWithConversionUpdateAssignment;
                        PELTELOR.ElreVia.VisuGenerated.Online.VisuOnlineExpression visuExpr = varUpdateAssgmnt.VisuOnlineExpression;
                        if (varUpdateAssgmnt.IsGood())
                        {
                            //Value could be obtained
                            IAssignment assignment = updateAssignments[i];
                            if (visuExpr.Value != null)
                            {
                                // Hashtable.Add throws ArgumentException if two assignments share
                                // an Id.
                                htAssignments.Add(assignment.Id, varUpdateAssgmnt.GetValue());
                            }
                        }
                        else
                        {
                            // A failing conversion assignment without a creation exception or
                            // error handler leaves the code at zero, unlike the plain branch
                            // below.
                            if (uiErrorCode == 0u)
                            {
                                if (visuExpr.CreationException != null && errorHandling != null)
                                {
                                    uiErrorCode = errorHandling.RegisterException(visuExpr.CreationException);
                                }
                            }
                        }
                    }
                    else if (updateAssignments[i] as UpdateAssignment != null)
                    {
                        //Get value from online expression
                        PELTELOR.ElreVia.VisuGenerated.Online.VisuOnlineExpression visuExpr = ((UpdateAssignment)updateAssignments[i]).VisuOnlineExpression;
                        VarRefState eState = visuExpr.State;

                        // Null values are skipped, so a missing key means either an error or a
                        // null value.
                        if (eState == VarRefState.Value)
                        {
                            //Value could be obtained
                            IAssignment assignment = updateAssignments[i];
                            if (visuExpr.Value != null)
                            {
                                htAssignments.Add(assignment.Id, visuExpr.Value);
                            }
                        }
                        else
                        {
                            if (uiErrorCode == 0u)
                            {
                                if (visuExpr.CreationException != null && errorHandling != null)
                                {
                                    uiErrorCode = errorHandling.RegisterException(visuExpr.CreationException);
                                }
                                else
                                {
                                    // Falls back to a code derived from the reference state when
                                    // no creation exception can be registered.
                                    uiErrorCode = ElementErrorCodes.GetMonitoringErrorCode(eState);
                                }
                            }
                        }
                    }
                }
            }
            lErrorCode = uiErrorCode;
            return htAssignments;
        }

        /// <summary>
        /// Writes the monitored values of array element assignments into their array elements.
        /// </summary>
        /// <param name="updateAssignments">This array may contain different AssignmentClasses. If one expression cannot be interpreted, an
        /// error occurs.</param>
        /// <param name="lErrorCode">Error code of first UpdateAssignment where the online expression has an error.</param>
        internal static void HandleArrayAssignments(
            IUpdateAssignment[] updateAssignments
            , IGlobalContext globalContext
            , IElementErrorHandling errorHandling
            , out long lErrorCode)
        {
            uint uiErrorCode = 0u;

            //Monitor the calculated expression.
            if (updateAssignments != null)
            {
                for (int i = 0; i < updateAssignments.Length; i++)
                {
                    // All other assignment kinds are ignored here; they are handled by
                    // GetAssignments.
                    if (updateAssignments[i] as ArrayUpdateAssignment != null)
                    {
                        ArrayUpdateAssignment assgmnt = updateAssignments[i] as ArrayUpdateAssignment;

                        //Get value from online expression
                        PELTELOR.ElreVia.VisuGenerated.Online.VisuOnlineExpression visuExpr = ((UpdateAssignment)updateAssignments[i]).VisuOnlineExpression;
                        VarRefState eState = visuExpr.State;

                        if (eState == VarRefState.Value)
                        {
                            //Value could be obtained
                            object arrayElement = assgmnt.ArrayElement;
                            string key = assgmnt.Key;
                            object value = visuExpr.Value;

                            // Elements that do not implement IGenericSetterProvider are silently
                            // skipped, and a null value is still passed on.
                            if (arrayElement is IGenericSetterProvider)
                            {
                                ((IGenericSetterProvider)arrayElement).SetValueGeneric(key, value);
                            }
                        }
                        else
                        {
                            // First-error rule as in GetAssignments: later failures do not replace
                            // an existing code.
                            if (uiErrorCode == 0u)
                            {
                                if (visuExpr.CreationException != null && errorHandling != null)
                                {
                                    uiErrorCode = errorHandling.RegisterException(visuExpr.CreationException);
                                }
                                else
                                {
                                    uiErrorCode = ElementErrorCodes.GetMonitoringErrorCode(eState);
                                }
                            }
                        }
                    }
                }
            }
            lErrorCode = uiErrorCode;
        }
    }
}
