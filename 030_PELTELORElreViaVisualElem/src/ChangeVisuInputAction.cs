/*
 * Switches the main visualization shown by a visualization element's input action in one of four
 * ways: to a fixed visualization name, to the value of an ST expression, or to the next or
 * previous visualization. The editor control reads these settings through Load and writes them
 * back through Save. GenerateSTCode turns them into ST text that calls SetMainVisu, NextMainVisu
 * or LastMainVisu on the visu manager. Execute makes the same calls directly for the integrated
 * visualization, reading the value of the variable that GetVariables built. Find and replace,
 * rename, refactoring and the web-visualization XML writer all work on whichever string the
 * current type uses. _stAssignOld keeps an older stored form, which AfterDeserialize and
 * CompilerVersionDependentAssign fall back to.
 */
namespace PELTELOR.ElreVia.VisualElem
{
  using System;
  using System.Windows.Forms;
  using System.Collections.Generic;
  using System.Collections;
  using System.Xml;
  using PELTELOR.ElreVia.Core;
  using PELTELOR.ElreVia.Core.Objects;
  using PELTELOR.ElreVia.Core.Components;
  using PELTELOR.ElreVia.VisuGenerated;
  using PELTELOR.ElreVia.LanguageModelUtilities;
  using PELTELOR.ElreVia.Refactoring;
  using PELTELOR.ElreVia.Core.Refactoring;
  using PELTELOR.ElreVia.VisualObject.CodeGeneration;
  using PELTELOR.ElreVia.ProjectCompare;

  /// <summary>
  /// This input action changes the visualization shown on the PLC's local display.
  /// </summary>
  [TypeGuid("{B4C3A27B-74E5-4A67-BFA9-12F8C8CDA31F}")]
  [StorageVersion("3.3.0.0")]
  public class ChangeVisuInputAction : GenericObject2, IInputAction, IInputActionReferencesVisualizations, IFindReplace, IIntegratedVisuInputAction, IInputAction2, IInputAction3, IInputAction4, IInputActionSupportsRefactoring, IInputActionUsesCodeLiteral, IInputActionSupportsGenericRefactoring
  {
    #region memberfield

    /// <summary>
    /// Name of the target visualization used when _type is Assignment; it can still be null right
    /// after loading older data, until AfterDeserialize fills it from _stAssignOld.
    /// </summary>
    [DefaultSerialization("Assign33")]
    [StorageVersion("3.3.0.0")]
    [DefaultDuplication(DuplicationMethod.Reference)]
    private string _stAssign;
    
    /// <summary>
    /// Selects which of the four behaviours this action has; every switch and branch below keys on
    /// this value.
    /// </summary>
    [DefaultSerialization("Type")]
    [StorageVersion("3.3.0.0")]
    [DefaultDuplication(DuplicationMethod.Reference)]
    private ChangeVisuType _type;

    /// <summary>
    /// ST expression whose runtime value names the target visualization when _type is
    /// AssignExpression; the AssignExpr setter refuses null.
    /// </summary>
    [DefaultSerialization("AssignExpr")]
    [StorageVersion("3.3.0.0")]
    [DefaultDuplication(DuplicationMethod.Reference)]
    private string _stAssignExpr = String.Empty;

    /// <summary>
    /// Older stored form of the visualization name, possibly with dot-separated prefixes; Save sets
    /// it to null, after which only _stAssign counts.
    /// </summary>
    [DefaultSerialization("Assign")]
    [StorageVersion("3.3.0.0")]
    [DefaultDuplication(DuplicationMethod.Reference)]
    private string _stAssignOld = String.Empty;
    #endregion //memberfield

    #region ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="ChangeVisuInputAction"/> class.
    /// </summary>
    public ChangeVisuInputAction() :
      base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChangeVisuInputAction"/> class.
    /// </summary>
    public ChangeVisuInputAction(ChangeType type, string stAssign, string stAssignExpression) : 
      base()
    {
      // _stAssignOld ends up as an empty string rather than null here, so
      // CompilerVersionDependentAssign still treats it as present on older compilers.
      _stAssignExpr = String.Empty;
      _stAssignOld = String.Empty;

      _stAssign = stAssign;
      _stAssignExpr = stAssignExpression;
      // The cast maps by underlying numeric value, so ChangeType and ChangeVisuType must give
      // their matching members the same numbers.
      _type = (ChangeVisuType)type;
    }
    #endregion //ctor

    #region deserialize

    public override void AfterDeserialize()
    {
      base.AfterDeserialize();

      // Runs only when the newer field was not stored but the older one was. For example
      // "App.Sub.Visu" splits into three parts and yields "Visu", while "Visu" or "App.Visu" is
      // copied unchanged.
      if ((_stAssign == null) && (_stAssignOld != null))
      {
        string[] stSplit = _stAssignOld.Split('.');
        if (stSplit.Length == 3)
        {
          _stAssign = stSplit[2];  
        }
        else
        {
          _stAssign = _stAssignOld;  
        }
      }
    }
    #endregion //deserialize

    #region member access
    /// <summary>
    /// Returns the string that the current mode uses; Next and Previous return their enum names
    /// instead.
    /// </summary>
    public override string ToString()
    {
      if (ChangeVisuType.AssignExpression == _type)
      {
        return _stAssignExpr;
      }
      if (ChangeVisuType.Assignment == _type)
      {
        return _stAssign;
      }

      return _type.ToString();
    }

    internal ChangeVisuType Type
    {
      get 
      { 
        return _type; 
      }
      set
      {
        _type = value;
      }
    }

    internal string AssignExpr
    {
      get 
      { 
        return _stAssignExpr; 
      }
      set
      {
        // Rejecting null keeps the string operations in Replace and the diff-node delegates in the
        // factory from ever seeing a null expression.
        if (value == null)
        {
          throw new ArgumentNullException("AssignExpr");
        }

        _stAssignExpr = value;
      }
    }

    internal string Assign
    {
      get 
      { 
        return _stAssign; 
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("Assign");
        }

        _stAssign = value;
      }
    }
    #endregion //member access

    #region IInputAction implementation

    /// <summary>
    /// Copies all properties from the control to this object.
    /// </summary>
    /// <param name="control"></param>
    /// <param name="elem"></param>
    public void Load(Control control, IVisualElem elem)
    {
      if (null == elem)
      {
        throw new ArgumentNullException("Argument must not be null for a call to Load(Control, IVisualElem)", "elem");
      }

      // Forwards to the four-argument overload with the primary project's handle and the element's
      // owning object GUID; that overload does the control checks.
      Load(control, APEnvironment.Engine.Projects.PrimaryProject.Handle, elem.OwningObjectGuid, elem);
    }

    /// <summary>
    /// Copies all properties from this object to the control.
    /// </summary>
    /// <param name="control"></param>
    public void Save(Control control)
    {
      // Parameter check
      if (control == null)
      {
        throw new ArgumentNullException("control");
      }

      // Invalid control class
      if (!(control is ChangeVisuInputActionControl))
      {
        throw new ArgumentException("control");
      }

      ChangeVisuInputActionControl cv = ((ChangeVisuInputActionControl)control);

      _stAssign = cv.AssignValue;

      // Clearing the older form makes CompilerVersionDependentAssign and AfterDeserialize rely on
      // _stAssign from now on.
      _stAssignOld = null;

      _stAssignExpr = cv.AssignExpressionValue;

      _type = cv.TypeOf;
    }

    public string GenerateSTCode(IInputCodeGenerationData data)
    {
      // Default client-data identifier, replaced by the generator's own client-data variable when
      // the data also implements IInputCodeGenerationData2.
      string stClientData = "pClientData";

      // get client data, if available
      var vcgd = data as IInputCodeGenerationData2;
      if (vcgd != null)
      {
        stClientData = vcgd.SpecialVariables.ClientDataVariable;
      }

      ILibraryIdentifiers identifiers = LibraryIdentifiersFactory.CreateLibraryIdentifiers();
      System.Diagnostics.Debug.Assert(identifiers != null);
      
      System.Text.StringBuilder stbCode = new System.Text.StringBuilder(200);
      stbCode.Append("{implicit on}\r\n");
      switch (_type)
      {
        case ChangeVisuType.AssignExpression:
          string stPosition = string.Format("{{p {0}}}", data.BasePosition);
          stbCode.AppendFormat
          (
            "{0}.SetMainVisu({1}, {2}{3});\r\n"
            , identifiers.VisuManagerItf
            , stClientData
            , stPosition
            , _stAssignExpr
          );
          break;

        case ChangeVisuType.Assignment:
          // The version-dependent name is used for the existence checks and messages, but the
          // SetMainVisu call below passes _stAssign itself.
          string stAssign = CompilerVersionDependentAssign;

          /* Visualizations are compiled lazy on program level: 
           * since CDS 3.5 SP2 this will be noticed by code generation
           * => throw error message in those situation
           */ 
          string stErrorMessage = string.Format(Strings.VisuNotExistingPattern, stAssign);
          
          // Stays empty unless the compiler is GE_V34. In that case an ELSIF branch warns when the
          // visualization's instance variable is not defined on the PLC.
          string stOnlineHint = string.Empty;
          // with CDS 3.4 online change is supported: good point to tell user how he can solve this potential problem
          if (VisualObject.CompilerVersions.GE_V34)
          {
            // produce execution pre-processor lines pointing out that the compile time variable is not set 
            // since the visualization is not instantiated on the PLC
            string stDefinedVariable = VisualObject.VisuInstanceNameBuilder.BuildInstanceName(data, stAssign);

            stOnlineHint = string.Format
            (
              "\r\n{{ELSIF NOT defined (variable:{0})}}\r\n{{warning '{1}' show_compile}}\r\n"
              , stDefinedVariable
              , string.Format(Strings.VisuNotInstantiatedOnPlcPattern, stAssign)
            );
          }

          stbCode.AppendFormat
          (
            "{{IF NOT defined(pou:{0})}}\r\n{{warning '{1}' show_compile}}{2}\r\n{{END_IF}}\r\n"
            , GetNameWithoutAppSpec(stAssign) + VisualObject.Common.VISU_FB_EXTENSION
            , stErrorMessage
            , stOnlineHint
          );

          // The name is written inside single quotes, so SetMainVisu receives it as a string
          // literal rather than as an expression.
          stbCode.AppendFormat
          (
            "{0}.SetMainVisu({1}, '{2}');\r\n"
            , identifiers.VisuManagerItf
            , stClientData
            , _stAssign
          );

          break;

        case ChangeVisuType.Next:
          stbCode.AppendFormat
            (
                "{0}.NextMainVisu({1});\r\n"
                , identifiers.VisuManagerItf
                , stClientData
            );
          break;

        // Previous maps to LastMainVisu on the visu manager.
        case ChangeVisuType.Previous:
          stbCode.AppendFormat
            (
                "{0}.LastMainVisu({1});\r\n"
                , identifiers.VisuManagerItf
                , stClientData
            );
          break;
      }
      stbCode.Append("{implicit off}\r\n");
      return stbCode.ToString();
    }

    public SearchableTextBlock[] GetSearchableTextBlocks()
    {
      // Holds a single block for the two assignment modes and is replaced by an empty array for
      // Next and Previous.
      SearchableTextBlock[] ablocks = new SearchableTextBlock[1];

      if (_type == ChangeVisuType.AssignExpression)
      {
        ablocks[0] = new SearchableTextBlock();
        ablocks[0].Text = _stAssignExpr;
        // String for Find & Replace
        ablocks[0].PositionIds = new long[] { -1, 0 };
        ablocks[0].PositionOffsets = new int[] { 0, 0 };
      }
      else if (_type == ChangeVisuType.Assignment)
      {
        ablocks[0] = new SearchableTextBlock();
        ablocks[0].Text = _stAssign;
        // String for Find & Replace
        ablocks[0].PositionIds = new long[] { -1, 0 };
        ablocks[0].PositionOffsets = new int[] { 0, 0 };
      }
      else
      {
        // replace behaviour is not available for next / previous visu
        ablocks = new SearchableTextBlock[0];
      }

      return ablocks;
    }

    public void Replace(long nPosition, int nLength, string stReplacement)
    {
      long id;
      short nOffset;
      // Only the offset taken from the packed position is used. The text of length nLength at that
      // offset is swapped, so "VisuA" with offset 4, length 1 and replacement "B" becomes "VisuB".
      // Remove throws if the range runs past the string.
      PELTELOR.ElreVia.Utilities.PositionHelper.SplitPosition(nPosition, out id, out nOffset);

      if (_type == ChangeVisuType.AssignExpression)
      {
        string stResult = _stAssignExpr;
        stResult = stResult.Remove(nOffset, nLength);
        stResult = stResult.Insert(nOffset, stReplacement);
        _stAssignExpr = stResult;
      }
      else if (_type == ChangeVisuType.Assignment)
      {
        string stResult = _stAssign;
        stResult = stResult.Remove(nOffset, nLength);
        stResult = stResult.Insert(nOffset, stReplacement);
        _stAssign = stResult;
      }
    }
    #endregion //IInputAction implementation

    #region IInputActionReferencesVisualizations implementation

    public string[] ReferencedVisuNames
    {
      get
      {
        String stValue = CompilerVersionDependentAssign;
        // Depends only on the stored name and not on _type; a null or empty name yields an empty
        // array.
        if ((stValue != null) && (stValue.Length > 0))
        {
          return new String[] { stValue };
        }
        return new String[0];
      }
    }

    /// <summary>
    /// Gets the name of the visualisation without leading application specifier, depending on current CDS version.
    /// </summary>
    /// <param name="st"></param>
    /// <returns></returns>
    private string GetNameWithoutAppSpec(string st)
    {
      if (APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq((ushort)3, (ushort)3, (ushort)0, (ushort)0))
      {
        return st;
      }
      else
      {
        string[] astPathElems = st.Split('.');
        if (astPathElems.Length < 1)
        {
          return string.Empty;
        }
        else if (astPathElems.Length == 2) // Application.OtherVisu
        {
          return st;
        }
        else // OtherVisu
        {
          return astPathElems[astPathElems.Length - 1];
        }
      }
    }

    private string CompilerVersionDependentAssign 
    { 
      get
      {
        if (APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq((ushort)3, (ushort)3, (ushort)0, (ushort)0) || (_stAssignOld == null))
        {
          return _stAssign;
        }
        else
        {
          return _stAssignOld;
        }
      }
    } 
    #endregion //IInputActionReferencesVisualizations implementation


    #region IIntegratedVisuInputAction

    public void Initialize(IVisualElem visualElem, IVariablePreprocessor variablePreprocessor, Guid guidApplication)
    {
      // no init code needed
    }

    public IIntegratedVisuInputActionAvailability Available
    {
      get { return IIntegratedVisuInputActionAvailability.Available; }
    }

    public string Message
    {
      get { return string.Empty; }
    }

    public IInputVariable[] GetVariables(IVisualElem visualElem, IVariablePreprocessor variablePreprocessor, Guid guidApplication)
    {
      // Stays null for Next, for Previous, or when the chosen string is empty; Execute reads
      // variables[0] only in the two assignment modes.
      IInputVariable[] aVariables = null;

      string stVariableName = null;
      switch (_type)
      {
        case ChangeVisuType.Assignment:
          // The fixed name is quoted so that it becomes a string literal; an expression is passed
          // unquoted so that it is evaluated.
          stVariableName = string.Format("'{0}'", _stAssign);
          break;

        case ChangeVisuType.AssignExpression:
          stVariableName = _stAssignExpr;
          break;
      }

      if (!string.IsNullOrEmpty(stVariableName))
      {
        aVariables = new IInputVariable[1];

        aVariables[0] = new InputVariable(stVariableName, InputVariableType.StdLengthStringType, variablePreprocessor);
      }

      return aVariables;
    }

    public bool FinalCheckHasErrors(IInputVariable[] variables, IVariablePreprocessor variablePreprocessor)
    {
      return false;
    }

    public void Execute(IIntegratedVisuInputActionExecuteArguments arguments, IInputVariable[] variables, IVariablePreprocessor variablePreprocessor, IIntegratedVisuOnlineManager onlineManager)
    {
      IVisuManagerBase visuManagerBase = arguments.GeneratedVisualizationInstance.VisuManager;
      ConvertedIECCode.IGlobalContext context = arguments.GeneratedVisualizationInstance.GlobalContext;
      
      switch (_type)
      {
        case ChangeVisuType.Assignment:
        case ChangeVisuType.AssignExpression:
          // The online value of the single input variable, converted to text, names the
          // visualization to switch to.
          visuManagerBase.SetMainVisu(arguments.ClientData, variables[0].OnlineVarRef.Value.ToString(), context);
          break;

        case ChangeVisuType.Next:
          visuManagerBase.NextMainVisu(arguments.ClientData, context);
          break;

        case ChangeVisuType.Previous:
          visuManagerBase.LastMainVisu(arguments.ClientData, context);
          break;
      }
    }
    #endregion //IIntegratedVisuInputAction

    #region IInputAction2 Members

    /// <summary>
    /// Copies all properties from the control to this object.
    /// </summary>
    /// <param name="control">The specific property editor with all user input</param>
    /// <param name="nProjectHandle">The active project's handle</param>
    /// <param name="gdOwningObject">The owning object's guid</param>
    public void Load(Control control, int nProjectHandle, Guid gdOwningObject, IVisualElem elem)
    {
      if (null == control)
      {
        throw new ArgumentNullException("control");
      }

      if (!(control is ChangeVisuInputActionControl))
      {
        throw new ArgumentException("control");
      }

      ChangeVisuInputActionControl tControl = (ChangeVisuInputActionControl)control;

      tControl.ObjectGuid = gdOwningObject;
      // Intellisense is set up for the primary project and the given owning object before the
      // stored values are pushed into the control.
      tControl.InitializeIntellisense(APEnvironment.Engine.Projects.PrimaryProject.Handle, gdOwningObject);
      tControl.TypeOf = _type;
      tControl.AssignExpressionValue = _stAssignExpr;
      tControl.AssignValue = _stAssign;
    }
    #endregion

    #region IInputAction3 Members

    public string LocalizedName
    {
      get { return Strings.ChangeVisu_Name; }
    }
    #endregion

    #region IInputAction4 Members


    public bool RequiresElementInstance
    {
      get { return false; }
    }


    public System.Collections.Generic.ICollection<string> AppendConfigurationXmlSnippet(IVisualElem visualElem, IWebVisualizationXmlGenerator xmlGenerator, System.Xml.XmlTextWriter xmlwriter)
    {
      string stValue = null; 
      switch (this._type)
      {
        case ChangeVisuType.Assignment:
          // Same distinction as in GetVariables: a quoted literal for a fixed name, or the
          // expression, normalized when the generator supports IWebVisualizationXmlGenerator2.
          stValue = String.Format("'{0}'", _stAssign);
          break;

        case ChangeVisuType.AssignExpression:
          stValue = _stAssignExpr;
          IWebVisualizationXmlGenerator2 xmlGenerator2 = xmlGenerator as IWebVisualizationXmlGenerator2;
          if (xmlGenerator2 != null)
          {
            stValue = xmlGenerator2.AddNormalizedComplexVariable(stValue);
          }
          break;
      }
      if (!string.IsNullOrEmpty(stValue))
      {
        // The Assign element with its RPN snippets is written only for a non-empty value, while
        // the Type element is always written; the method returns null.
        xmlwriter.WriteStartElement("Assign");
        foreach (IXmlSnippet snippetXml in xmlGenerator.GetRPN(stValue))
        {
          snippetXml.AppendXmlSnippet(xmlwriter);
        }
        xmlwriter.WriteEndElement();
      }

      xmlwriter.WriteElementString("Type", _type.ToString());

      return null;
    }
    #endregion

    #region IInputAction4 Members

    public IEnumerable<IInputCodeSnippet> STSnippets
    {
      get 
      {
        if (this._type == ChangeVisuType.AssignExpression)
        {
          // Tag 0 identifies this single snippet, and SetSnippetValue accepts a new value only for
          // tag 0 in AssignExpression mode.
          return new IInputCodeSnippet[] { new InputCodeSnippet(this._stAssignExpr, 0, false) };
        }
        return new IInputCodeSnippet[0];
      }
    }

    public bool SetSnippetValue(string stSnippet, byte btTag)
    {
      if (null == stSnippet)
      {
        throw new ArgumentNullException("stSnippet");
      }
      if ((0 == btTag) && (this._type == ChangeVisuType.AssignExpression))
      {
        this._stAssignExpr = stSnippet;
        return true;
      }

      return false;
    }
    #endregion

    #region refactoring capabilities

    public bool Rename(IRefactoringRenameOperation renameOperation, ICrossReferenceNode node)
    {
      // if type Assignment -> mostly the visu name is the reason for querying
      // if type AssignmentExpression => visu-name mostly not relevant, but may be, too => try it...
      bool bSuccess = false;

      if (ChangeVisuType.AssignExpression == _type)
      {
        // The expression is rewritten textually and a fixed name through
        // RenameReferencedVisualization; for Next and Previous bSuccess stays false.
        _stAssignExpr = Utilities.Replace(_stAssignExpr, renameOperation, node, out bSuccess);
      }
      else if (ChangeVisuType.Assignment == _type)
      {
        _stAssign = Utilities.RenameReferencedVisualization(_stAssign, renameOperation, node, out bSuccess);
      }

      return bSuccess;
    }

    #endregion

    #region IInputActionSupportsGenericRefactoring Members

    public bool Refactor(IRefactoringHelper3 refactoringHelper3, RefactoringExecutionPerformerEventArgs refactoringEvent, ICrossRefCollection crossReferences, Guid objectGuid, ICrossReferenceNode node)
    {
      // if type Assignment -> mostly the visu name is the reason for querying
      // if type AssignmentExpression => visu-name mostly not relevant, but may be, too => try it...
      bool bSuccess = false;
      if (ChangeVisuType.AssignExpression == _type)
      {
        // Only expression mode takes part; passing the field by ref lets the helper rewrite the
        // stored expression in place.
        bSuccess = refactoringHelper3.PerformStandardOperationForTextSnippet(refactoringEvent, crossReferences, objectGuid, node.Position, ref _stAssignExpr);
      }

      return bSuccess;
    }
    #endregion

    #region IInputActionUsesCodeLiteral Members

    public IEnumerable<IInputCodeSnippet> STCodeObjects
    {
      get 
      {
        if (ChangeVisuType.Assignment == this._type)
        {
          // Appends "__vis" to the version-dependent name, so "Main" becomes "Main__vis"; only
          // Assignment mode reports such a code object.
          string buildName = CompilerVersionDependentAssign + "__vis";
          return new IInputCodeSnippet[] { new InputCodeSnippet(buildName, 0, false) };
        }

        return new IInputCodeSnippet[0];
      }
    }
    #endregion
  }
}
