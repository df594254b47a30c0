/*
 * Builds the input-handling function block for one visualization object. Generate creates the
 * block and declares interface and collected variables. It emits each element's input-event code
 * and complex-input forwarding into methods fetched by name from an InputHandlingFB wrapper, then
 * hotkey code, and finally declares method, instance and version-dependent variables before
 * assembling the result. The nested per-element generator writes into this instance's private
 * _usedVars, _tapElements and _complexInputInstances, so UsedVariables, IsTapElement and
 * CreatedComplexInputInstances reflect a run only after Generate returns. SetColumnInputActions
 * and SetOptimizeElemInstanceVarNames must be called before Generate to take effect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using PELTELOR.ElreVia.Core.LanguageModel;

using PELTELOR.ElreVia.Core.Messages;

using PELTELOR.ElreVia.VisualElem;

using PELTELOR.ElreVia.VisualObject.CodeGenerationTableDefinition;
using System.Diagnostics;
using PELTELOR.ElreVia.VisualObject.Hotkeys;
using PELTELOR.ElreVia.VisualElemRepository;
using PELTELOR.ElreVia.VisualElement;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;


namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
  /// <summary>
  /// _usedVars and _tapElements are never cleared by Generate, so calling Generate twice on one
  /// instance accumulates entries from both runs.
  /// </summary>
  internal class CodeGenerationInputs
  {

    /// <summary>
    /// Supplies the element list, language-model builder and visual object to every step; the
    /// constructor guarantees it is non-null.
    /// </summary>
    private readonly CodeGenContext _context;


    /// <summary>
    /// Elements register their complex-input instances here during the element loop; Generate
    /// declares the collected Declarations on the block only after that loop.
    /// </summary>
    private readonly ComplexInputInstances _complexInputInstances;

    /// <summary>
    /// Variables which are used in input actions, or sub plugin generated
    /// code
    /// </summary>
    private readonly System.Collections.Generic.List<string> _usedVars
        = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Looked up by implementation FB name; a null lookup result makes GenerateCodeForComplexInput
    /// report the complex input as not installed and skip forwarding.
    /// </summary>
    private readonly ComplexInputsCache _complexInputsCache = new ComplexInputsCache();

    /// <summary>
    /// When true, Generate replaces each element's InstanceName during code generation and restores
    /// the saved names afterwards.
    /// </summary>
    private bool _optimizeElemInstanceVarNames = true;

    /// <summary>
    /// If set, then for every created element a column object is created
    /// in the specified column input actions
    /// </summary>
    private CodeGenerationTableDefinition.ColumnInputActions _columnInputActions;

    /// <summary>
    /// Written by CheckForHotkeysWithAccessRights, then read by InitializeBaseClass and passed to
    /// HotkeysCodeGeneration, so that check must run before either of them.
    /// </summary>
    private bool _bHasAccessRights;

    /// <summary>
    /// A set, so an element that handles mouse-down through several events or complex inputs is
    /// stored once.
    /// </summary>
    private readonly HashSet<IVisualElem> _tapElements = new HashSet<IVisualElem>();

    /// <summary>
    /// A null context throws before any field is assigned.
    /// </summary>
    internal CodeGenerationInputs(CodeGenContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }
      _context = context;
      // Shares the same context so instance names and expressions come from the same builder.
      _complexInputInstances = new ComplexInputInstances(_context);
    }

    /// <summary>
    /// visu input plugin expects a POINTER TO &lt;VisuName&gt;_Visu as initialize parameter
    /// </summary>
    private const string parentVisuVariable = "_pParentVisu";

    /// <summary>
    /// Name of both the base-class call in Initialize and the Initialize calls forwarded to
    /// complex-input implementations.
    /// </summary>
    private const string InitMethod = "Initialize";

    /// <summary>
    /// Exposes the live list, which may hold a name several times because collected names are
    /// appended with AddRange without de-duplication.
    /// </summary>
    internal IEnumerable<string> UsedVariables
    {
      get { return _usedVars; }
    }

    /// <summary>
    /// Only meaningful after Generate, which fills the set from event method names and
    /// complex-input checks.
    /// </summary>
    internal bool IsTapElement(IVisualElem elem)
    {
      return _tapElements.Contains(elem);
    }

    /// <summary>
    /// A non-null value changes three things: input configurations are read without description
    /// trees, sub-elements are scanned for variables, and every generated ST snippet is also
    /// recorded as a column input action.
    /// </summary>
    internal void SetColumnInputActions(CodeGenerationTableDefinition.ColumnInputActions columnInputActions)
    {
      _columnInputActions = columnInputActions;
    }

    /// <summary>
    /// Passing false makes RenameInstanceNamesIfNecessary return null, so element names stay
    /// untouched and nothing is reverted.
    /// </summary>
    internal void SetOptimizeElemInstanceVarNames(bool value)
    {
      _optimizeElemInstanceVarNames = value;
    }

    /// <summary>
    /// The order matters: interface variables are declared first so variable collection can exclude
    /// them, Initialize is set up before elements, names are renamed around the element and hotkey
    /// code, and variables are declared only after all code exists.
    /// </summary>
    internal FunctionBlock Generate()
    {
      FlatVisualElementList elements = _context.AllElementsFlat;

      FunctionBlock fb = FunctionBlockTemplates.CreateVisuInputsFb(
          _context.LMHelp.Builder,
          Common.GetVisuInputFbName(_context.VisualObject.MetaObject.Name),
          _context.VisualObject.LanguageModelEntries.VisuInputsPou,
          _context.VisualObject.MetaObject.ObjectGuid,
          _context.VisualObject.MetaObject.ObjectGuid,
          _context.MajorLanguageModelVersion);

      // The hide attribute is added only when interface info exists and requests hiding.
      if (fb != null
          && _context.InterfaceInfo != null
          && _context.InterfaceInfo.HasAttributeHide)
      {
        fb.AddAttribute(CompileAttributes.ATTRIBUTE_HIDE);
      }

      // This attribute, like the other version-dependent declarations below, depends only on the
      // CompilerVersions flag, not on the element content.
      if (CompilerVersions.GE_V35_8)
      {
        fb.AddAttribute(CompileAttributes.ATTRIBUTE_ALLOW_EXTERNAL_VAR_IN_OUT_ACCESS);
      }

      // The wrapper hands out methods by name and remembers which ones were used, which
      // DeclareMethodVariables relies on later.
      var inputsFbWrapper = new InputHandlingFB(fb);
      // Collects code that must appear once per visu table no matter how many actions ask for it;
      // its result is appended to Initialize after the element loop.
      var inputActionsCode = new InputActionsCodeOncePerVisuTable(_context.LMHelp.Builder);

      // The returned variables also serve as the exclusion set for variable collection and are
      // handed to the hotkey generator.
      var itfVars = DeclareInterfaceVariables(fb); // adds all introduced interface variables

      var variables = CollectVariablesToDeclare(itfVars);
      // Besides adding the base Initialize call, this runs the hotkey access-rights check, so
      // _bHasAccessRights is set before hotkey code is generated.
      var inputHandlingFB_Init = InitializeBaseClass(inputsFbWrapper);

      // Null when name optimization is off; otherwise holds the original names in flat-list order.
      List<string> instanceNamesBackup = RenameInstanceNamesIfNecessary(elements); 

      // generate Input methods for each element
      for (int idx = 0; idx < elements.Count; idx++)
      {
        // ElementIndexAll is the element's position in the flat list, e.g. the third element gets
        // 2, while code is placed using the separate ElementIndexOrID.
        elements[idx].ElementIndexAll = idx;
        GenerateInputForElement(elements[idx].Element,
            elements[idx].ElementIndexOrID,
            inputsFbWrapper, variables, inputActionsCode);
      }

      // Runs while elements still carry their renamed instance names and after the element loop
      // has filled _usedVars.
      GenerateHotkeysCode(inputsFbWrapper, inputActionsCode, itfVars);

      // Must come after every step that reads the renamed names, including hotkey generation, so
      // later consumers see the original names.
      RevertInstanceNameRenaming(elements, instanceNamesBackup);

      // already all code has been generated
      inputHandlingFB_Init.AddCodeForAllElements(inputActionsCode.GetResult());

      // Runs after all code is added so every method the wrapper reports as used gets its variable
      // declarations.
      DeclareMethodVariables(inputsFbWrapper, variables);

      // Instance declarations exist only now, since complex inputs were registered during the
      // element loop.
      fb.DeclareVariables(_complexInputInstances.Declarations);
      fb.DeclareVariables(variables.FBVariablesForActions);

      // Declares m_stNamespace as STRING with the init_namespace attribute only under this version
      // flag.
      if (CompilerVersions.GE_V35_7)
      {
        var VarInfoNamespace = VarInfo.Create("m_stNamespace", "STRING");
        VarInfoNamespace.AddAttribute("init_namespace");
        fb.DeclareVariable(VarInfoNamespace);
      }

      // Both helpers declare their variables only when GE_V35_4 holds; otherwise they add nothing.
      AddVariableForEditTypeDefault(inputsFbWrapper, variables, fb);
      AddVariablesForUnitConversion(fb);

      // ElementRectangle takes its type from the context's identifier for the simple rectangle
      // struct.
      if (CompilerVersions.GE_V35_11)
      {
        var elemExkl = VarInfo.Create("ElementRectangle", _context.Identifiers.VisuStructSimpleRectangle);
        fb.DeclareVariable(elemExkl);
      }

      // The final block is assembled from the wrapper, passing the variable table so method-level
      // declarations can be resolved.
      var result = inputsFbWrapper.GetCode(_context.VisualObject.MetaObject.ProjectHandle, _context.LMHelp, variables);

      // IgnoreLinkAlways is set on the returned result only under this version flag.
      if (CompilerVersions.GE_V35_9)
      {
        result.IgnoreLinkAlways = true;
      }

      return result;
    }

    #region Additional Variable declarations

    /// <summary>
    /// Adds a DWORD named tempFlag under the version flag; the wrapper and variable table arguments
    /// are not read here.
    /// </summary>
    private void AddVariableForEditTypeDefault(InputHandlingFB inputsFbWrapper, InputHandlingVariableDeclarationTable variables, FunctionBlock inputsFb)
    {
      if (CompilerVersions.GE_V35_4)
      {
        inputsFb.DeclareVariable(VarInfo.Create("tempFlag", "DWORD"));
      }
    }

    /// <summary>
    /// Adds the pointer-extension and extension-data variables used in unit conversion, under the
    /// same version flag as tempFlag.
    /// </summary>
    private void AddVariablesForUnitConversion(
        FunctionBlock inputsFb)
    {
      if (CompilerVersions.GE_V35_4)
      {
        inputsFb.DeclareVariable(VarInfo.Create("extVarData", "VisuElems.PointerVarExtension"));
        inputsFb.DeclareVariable(VarInfo.Create("Conversion", "VisuElems.ExtensionData"));
      }
    }

    #endregion

    /// <summary>
    /// Iterate over all hotkeys if one of them has access rights. This is important when declaring the method variables. If access rights are configured, we expect
    /// a VAR_INPUT "m_pParentVisu" with corresponding type (see InputHandlingFunctionBlock.TemplateST)
    /// </summary>
    private void CheckForHotkeysWithAccessRights(InputHandlingFB inputsFbWrapper)
    {
      // Reset at each call so a previous run's result cannot leak into this one.
      _bHasAccessRights = false;

      // Stops at the first hotkey with a non-empty AccessRights collection; hotkeys that implement
      // only IHotkeyInput never set the flag.
      foreach (IHotkeyInput hki in _context.VisualObject.Hotkeys.ConfiguredHotkeys)
      {
        if (hki is IHotkeyInput2)
        {
          IHotkeyInput2 hki2 = hki as IHotkeyInput2;
          if (hki2.AccessRights != null && hki2.AccessRights.Count > 0)
          {
            _bHasAccessRights = true;
            break;
          }
        }
      }

      if (_bHasAccessRights)
      {
        // The pointer type is built from the object name plus VISU_FB_EXTENSION, so an object
        // named Main yields "POINTER TO Main" followed by that extension.
        string typeName = string.Format("POINTER TO {0}", _context.VisualObject.MetaObject.Name + Common.VISU_FB_EXTENSION);
        inputsFbWrapper.FunctionBlock.DeclareVariable(
            VarInfo.Create(parentVisuVariable, typeName));
      }
    }

    /// <summary>
    /// Looks up each used method's variables by method name and declares them only when the method
    /// is not already declared.
    /// </summary>
    private static void DeclareMethodVariables(InputHandlingFB inputsFbWrapper, InputHandlingVariableDeclarationTable variables)
    {
      foreach (InputHandlingFBMethod method in inputsFbWrapper.UsedMethods)
      {
        var methodVars = variables[method.Method.Name];
        if (!method.AlreadyDeclared)
        {
          method.DeclareVariables(methodVars);
        }
      }
    }


    /// <summary>
    /// Generate Hotkeys for every configured hotkey key
    /// </summary>
    private void GenerateHotkeysCode(InputHandlingFB inputsFbWrapper, InputActionsCodeOncePerVisuTable singletonCodeTable, IEnumerable<VarInfo> itfVars)
    {
      Debug.Assert(inputsFbWrapper != null, "inputsFbWrapper != null");
      Debug.Assert(singletonCodeTable != null, "singletonCodeTable != null");
      Debug.Assert(itfVars != null, "itfVars != null");

      // With no configured hotkeys, no hotkey generator is created and the access-rights flag goes
      // unused.
      if (_context.VisualObject.Hotkeys.ConfiguredHotkeys.Count > 0)
      {
        // Receives the shared _usedVars list, the interface variables and the access-rights flag
        // computed during InitializeBaseClass.
        var hotkeysCg = new HotkeysCodeGeneration(_context.VisualObject.Hotkeys, _context.VisualObject.MetaObject, inputsFbWrapper, singletonCodeTable, itfVars, _usedVars, _context, _bHasAccessRights);

        hotkeysCg.GenerateCode();
      }
    }

    /// <summary>
    /// A null backup means no renaming happened, so there is nothing to restore.
    /// </summary>
    private static void RevertInstanceNameRenaming(FlatVisualElementList elements, List<string> instanceNamesBackup)
    {
      // revert instance names
      if (instanceNamesBackup != null)
      {
        // The backup was built with one entry per element in flat-list order, so the counts must
        // match for index k to address the same element.
        Debug.Assert(instanceNamesBackup.Count == elements.Count,
            "instanceNamesBackup.Count == elements.Count");
        for (int k = 0; k < elements.Count; ++k)
        {
          elements[k].Element.InstanceName = instanceNamesBackup[k];
        }
      }
    }

    /// <summary>
    /// If this function returns with a nonnull result, then
    /// the given instance list is less than the element list.
    /// In this case the element instance names must be restored after
    /// generating code for the elements.
    /// </summary>
    /// <param name="elements"></param>
    /// <returns></returns>
    private List<string> RenameInstanceNamesIfNecessary(FlatVisualElementList elements)
    {
      Debug.Assert(elements != null, "elements != null");
      List<string> instanceNamesBackup = null;
      // When optimization is off, the method returns null, which both the element loop and
      // RevertInstanceNameRenaming accept.
      if (_optimizeElemInstanceVarNames)
      {
        instanceNamesBackup = new List<string>();

        // The helper is constructed from the full list before any name changes, so it sees every
        // original name.
        var tracker = new ElementInstanceNameHelper(_context.LMHelp, elements);

        for (int i = 0; i < elements.Count; ++i)
        {
          IVisualElem elem = elements[i].Element;
          // The original name is saved at index i before it is overwritten, so the revert restores
          // it by the same index.
          instanceNamesBackup.Add(elem.InstanceName);
          // The replacement name is derived by the helper from the element's original instance
          // name.
          elem.InstanceName = tracker.GetArrayInstanceName(elem.InstanceName);
        }
      }
      return instanceNamesBackup;
    }
    
    /// <summary>
    /// Declare interface variables, so that we can directly manipulate interface variables
    /// from ST code. If there are no interface variables, then just return
    /// an empty collection
    /// </summary>
    private IEnumerable<VarInfo> DeclareInterfaceVariables(FunctionBlock inputsFb)
    {
      Debug.Assert(inputsFb != null, "inputsFb != null");

      // An empty array instead of null lets callers enumerate the result and use it as an
      // exclusion set without checks.
      IEnumerable<VarInfo> itfVars = new VarInfo[0];
      if (_context.InterfaceInfo != null)
      {
        // get all variables which are introduced by the current table
        itfVars = _context.InterfaceInfo.VariablesForInterfaceRedirection;
        inputsFb.DeclareVariables(itfVars);
      }
      return itfVars;
    }

    /// <summary>
    /// Initialize visu input base class
    /// </summary>
    /// <param name="inputsFbWrapper"></param>
    /// <returns>Method instance for Initialize-method</returns>
    private InputHandlingFBMethod InitializeBaseClass(InputHandlingFB inputsFbWrapper)
    {
      Debug.Assert(inputsFbWrapper != null, "inputsFbWrapper != null");

      // The Initialize method's first code is the base call added below, before any access-rights
      // assignment or singleton code.
      InputHandlingFBMethod inputHandlingFB_Init = inputsFbWrapper.GetMethod(InitMethod);
      // generate code for base class VBF
      IExpression parametersExpr = _context.LMHelp.Builder.CreateVariableExpression(null,
         FunctionBlockTemplates.InputHandlingTemplate.ParentVisuParamVar);

      inputHandlingFB_Init.AddCodeForAllElements(
          _context.LMHelp.CreateMethodCallStatement(
              _context.LMHelp.CreateSuperDeref(),
              InitMethod,
              parametersExpr));

      // generate code, if hotkey access rights are configured
      CheckForHotkeysWithAccessRights(inputsFbWrapper);

      // The same parameter expression object serves as the base-call argument and as the
      // assignment source.
      if (_bHasAccessRights)
      {
        // With access rights configured, Initialize stores its parent-visu parameter in
        // _pParentVisu, which CheckForHotkeysWithAccessRights has just declared.
        var expr = _context.LMHelp.CreateVarExpr(parentVisuVariable);

        IStatement assignm = _context.LMHelp.Builder.CreateAssignmentStatement(
            null,
            expr,
            parametersExpr);

        inputHandlingFB_Init.AddCodeForAllElements(assignm);
      }
      // Generate later appends the once-per-table action code to this same method.
      return inputHandlingFB_Init;
    }

    /// <summary>
    /// Generates Code for all configured input actions of one visual element
    /// </summary>
    /// <param name="elem"></param>
    /// <param name="iElementIndexOrID"></param>
    /// <param name="inputsFb"></param>
    /// <param name="variables"></param>
    /// <param name="singletonCode"></param>
    private void GenerateInputForElement(IVisualElem elem,
        VisualElemIndexOrID iElementIndexOrID,
        InputHandlingFB inputsFb,
        InputHandlingVariableDeclarationTable_Base variables,
        InputActionsCodeOncePerVisuTable singletonCode)
    {
      // With column input actions set, the configuration is read without the context's description
      // trees.
      IInputConfiguration inputConfig;
      if (_columnInputActions == null)
      {
        inputConfig = Utilities.GetInputConfiguration(elem,
            _context.DescriptionTrees);
      }
      else
      {
        inputConfig = Utilities.GetInputConfiguration(elem);
      }

      // An element without configured input but with standard input handling gets only a
      // GetElementInfo entry, and no per-element generator runs for it.
      if (!LanguageModelUtils.HasConfiguredInputByInputConfiguration(inputConfig)
          && inputConfig.StandardInputhandling)
      {
        // special handling: Create GetElementInfo method call for this element
        // this enables an active wait for the element.
        InputHandlingFBMethod method = inputsFb.GetMethod("GetElementInfo");
        // The emitted code assigns 1 to GetElementInfo and then RETURNs, placed under this
        // element's index.
        IExpression varExpr = _context.LMHelp.Builder.CreateVariableExpression(null,
            "GetElementInfo");
        IExpression assignExpr = _context.LMHelp.Value_1_Literal;

        IStatement assignStat = _context.LMHelp.Builder.CreateAssignmentStatement(null,
            varExpr, assignExpr);

        method.AddElementCode(iElementIndexOrID._iElemIndex, _context.LMHelp.Builder,
            _context.LMHelp.CreateSequenceStatement(
                assignStat,
                _context.LMHelp.Builder.CreateReturnStatement(null, null)));

        return;
      }



      // Every other element gets a per-element generator that handles its input events and complex
      // inputs.
      var gen = new CodeGenerationInputsPerElement(this,
          inputsFb, elem, inputConfig, iElementIndexOrID,
          variables, singletonCode);
      gen.GenerateCode();
    }

    #region Scan element colors

    /// <summary>
    /// Collect all identifiers for variables to declare by scanning the color
    /// attributes of the visual elements
    /// </summary>
    /// <param name="alreadyDeclaredVars">Set of variable names which must not be declared</param>
    /// <returns></returns>
    private InputHandlingVariableDeclarationTable CollectVariablesToDeclare(IEnumerable<VarInfo> alreadyDeclaredVars)
    {
      // Variables already declared as interface variables are passed in so they are not declared a
      // second time.
      var result = new InputHandlingVariableDeclarationTable(alreadyDeclaredVars);
      // Sub-elements are scanned only when column input actions are active.
      result.SetProcessSubElements(_columnInputActions != null);
      result.Collect(_context.AllElementsFlat.FlatElements, _context);
      return result;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Generates code for one element and writes directly into the outer instance's private fields:
    /// _tapElements, _usedVars, _complexInputInstances, _complexInputsCache and
    /// _columnInputActions.
    /// </summary>
    private class CodeGenerationInputsPerElement
    {
      private readonly InputHandlingFB _inputsFb;
      private readonly IVisualElem _elem;
      private readonly InputHandlingVariableDeclarationTable_Base _declarations;
      private readonly VisualSourcePosition _sourcePosBase;
      private readonly IInputConfiguration _inputConfig;
      private readonly InputActionsCodeOncePerVisuTable _singletonCode;
      private readonly VisualElemIndexOrID _iElementIndexOrID;
      private readonly CodeGenerationInputs _parent;

      public CodeGenerationInputsPerElement(
          CodeGenerationInputs parent,
          InputHandlingFB inputsFb, IVisualElem elem,
          IInputConfiguration inputConfig,
          VisualElemIndexOrID iElementIndexOrID,
          InputHandlingVariableDeclarationTable_Base declarations,
          InputActionsCodeOncePerVisuTable singletonCode)
      {
        Debug.Assert(parent != null, "parent != null");
        Debug.Assert(inputsFb != null, "inputsFb != null");
        Debug.Assert(elem != null, "elem != null");
        Debug.Assert(inputConfig != null, "inputConfig != null");
        Debug.Assert(iElementIndexOrID != null, "iElementIndexOrID != null");
        // Both indices must be non-negative because code is placed in methods by element index.
        Debug.Assert(iElementIndexOrID._iElemIndex >= 0, "iElemNr >= 0");
        Debug.Assert(iElementIndexOrID._iElemIndexOrID >= 0, "iElementIndexOrID >= 0");
        Debug.Assert(declarations != null, "declarations != null");
        Debug.Assert(singletonCode != null, "singletonCode != null");

        _parent = parent;
        _inputsFb = inputsFb;
        _elem = elem;
        _inputConfig = inputConfig;
        _iElementIndexOrID = iElementIndexOrID;
        _declarations = declarations;
        _singletonCode = singletonCode;
        // Base source position for the element; every event and action clones it, so the
        // ConfiguredInput flag set here carries into all of them.
        _sourcePosBase = VisualSourcePosition.GetCompilePositionForElement(iElementIndexOrID);
        _sourcePosBase.ConfiguredInput = true;
      }

      internal void GenerateCode()
      {
        // eventNr counts only events that produced code: for events [empty, A, B], A gets number 0
        // and B gets 1.
        int eventNr = 0;
        foreach (var inputEvent in _inputConfig.InputEvents)
        {
          if (GenerateCodeForInputEvent(inputEvent, eventNr))
          {
            eventNr++;
            // in OnlineServices.TAPInput::ExecuteMouseDown, InputHandler::ExecuteMousedown is called to handle input actions
            // if not TAPInput is configured, so set flag so that the ElementIndex check is not active for these elements
            if (inputEvent.MethodName.Equals("executemousedown", StringComparison.OrdinalIgnoreCase))
            {
              // The method name is compared without regard to case, so "ExecuteMouseDown" also
              // registers the element as a tap element.
              _parent._tapElements.Add(_elem);
            }
          }
        }

        foreach (IComplexInput cinput in _inputConfig.ComplexInputs)
        {
          GenerateCodeForComplexInput(cinput);
          // Every complex input gets code; the element is registered as a tap element only when
          // the context reports that the input handles mouse-down.
          if (_parent._context.ComplexInputHandlesMouseDown(cinput))
          {
            _parent._tapElements.Add(_elem);
          }
        }
      }

      /// <summary>
      /// Runs both kinds of consistency check per action, filters duplicate messages and emits each
      /// remaining result as a message statement into the event method for this element.
      /// </summary>
      private void CheckInconsistentInputActions(IInputEvent inputEvent, InputHandlingFBMethod method, VisualSourcePosition posEvent)
      {

        // Below this compiler version no checks run and no messages are emitted.
        if (CompilerVersions.GE_V35_6)
        {
          var resultList = new List<IInputActionConsistencyCheckResult>();
          var resultHash = new Dictionary<string, object>();

          var actions = inputEvent.Actions;
          if (actions != null)
          {
            // actionIx is the action's position in Actions, counting actions that implement
            // neither check interface.
            int actionIx = 0;
            foreach (var a in actions)
            {
              IInputActionSupportsConsistencyCheck2 aIcc2;
              if ((aIcc2 = a as IInputActionSupportsConsistencyCheck2) != null)
              {
                // This check compares the action against all input events of the element, not only
                // the current one.
                var result = aIcc2.CheckConsistencyWithOtherEvents(_inputConfig.InputEvents, actionIx, posEvent.Position);
                if (result != null)
                {
                  AddMessage(resultList, resultHash, result);
                }
              }

              IInputActionSupportsConsistencyCheck aIcc;
              if ((aIcc = a as IInputActionSupportsConsistencyCheck) != null)
              {
                // This check looks only at the current event; an action implementing both
                // interfaces can yield two results.
                var result = aIcc.CheckConsistency(inputEvent, actionIx, posEvent.Position, false);
                if (result != null)
                {
                  AddMessage(resultList, resultHash, result);
                }
              }

              actionIx++;
            }

            // now we have information about all events. So go ahead and add the warnings to the generated code
            foreach (var res in resultList)
            {
              // create a copy of the event position
              var sourcePos = (VisualSourcePosition)posEvent.Clone();
              // Each result gets its own clone of the event position, so overriding Position and
              // the action number leaves posEvent unchanged.
              sourcePos.Position = res.Position;
              sourcePos.ConfiguredInputActionNr = res.ActionNr;

              // now add statement to methid
              method.AddElementCode(
                  _iElementIndexOrID._iElemIndex,
                  LMHelp.Builder,
                  LMHelp.CreateMessageStatement(
                      string.Format("{0} : {1}", Strings.Error_InputActionsInconsistent, res.Message), res.Severity, sourcePos, true));

            }
          }
        }
      }

      /// <summary>
      /// The dictionary is used only as a set of message texts already seen.
      /// </summary>
      private static void AddMessage(List<IInputActionConsistencyCheckResult> lstMessages, Dictionary<string, object> htMessages, IInputActionConsistencyCheckResult result)
      {
        bool addMessage = true;
        // A result is suppressed only when it asks for it and its text was already seen: M first
        // added, then M with AvoidDuplicates skipped, then M without it added again.
        if (result.AvoidDuplicates)
        {
          addMessage = !htMessages.ContainsKey(result.Message);
        }

        // The text is recorded even for results that were not added, so later results that avoid
        // duplicates still see it.
        if (!htMessages.ContainsKey(result.Message))
        {
          htMessages.Add(result.Message, null);
        }

        if (addMessage)
        {
          lstMessages.Add(result);
        }
      }
      /// <summary>
      /// Generates code for one input event and for all configured input actions bound to this event.
      /// </summary>
      /// <param name="inputEvent"></param>
      /// <param name="nr"></param>
      /// <returns>
      /// true, if code is generated, 
      /// false otherwise
      /// </returns>
      private bool GenerateCodeForInputEvent(IInputEvent inputEvent, int nr)
      {
        Debug.Assert(inputEvent != null, "inputEvent != null");

        // An event without actions returns false before any method is fetched, so it consumes no
        // event number.
        if (inputEvent.Actions.Length == 0) return false;

        InputHandlingFBMethod method = _inputsFb.GetMethod(inputEvent.MethodName);
        Debug.Assert(method != null, "method != null");

        // The clone carries the event number, and each action's position is cloned from it in
        // turn.
        var sourcePosEvent = (VisualSourcePosition)_sourcePosBase.Clone();
        sourcePosEvent.ConfiguredInputEventNr = nr;

        // Consistency messages are added to the method before the actions' own code.
        CheckInconsistentInputActions(inputEvent, method, sourcePosEvent);

        int action_nr = 0;
        foreach (IInputAction action in inputEvent.Actions)
        {
          var sourcePos = (VisualSourcePosition)sourcePosEvent.Clone();
          // action_nr advances only when an action yields non-empty ST: for [A with code, B empty,
          // C], A gets 0, B 1 and C 1.
          sourcePos.ConfiguredInputActionNr = action_nr;

          // Hideing action of folded series uses IInputActionHasDeclaration
          // to generate ST declarations in elements. But we no longer allow
          // interfaces to declare variables
          if (action is IInputActionHasDeclaration
              && !(action is IInputActionHasDeclaration2))
          {
            // The error is added to the method for all elements, and the action is skipped without
            // advancing action_nr.
            method.AddCodeForAllElements(
                LMHelp.CreateMessageStatement(
                    Strings.Error_InputActionNoLongerSupportedDueToInterfaces,
                    Severity.Error,
                    sourcePos, true));
            continue;
          }

          // Code shared by many actions is inserted into the once-per-table collection only when
          // needed, so it appears once.
          _singletonCode.InsertCodeIfNeeded(action);

          // vars is the method's own variable set, while allVars below comes from the whole table.
          var methodVars = _declarations[inputEvent.MethodName];
          Debug.Assert(methodVars != null, "mthVars != null");

          var vars = methodVars.GetVariablesToDeclare(action);

          var allVars = _declarations.GetVariablesToDeclare(action);

          // Bundles the project handle, object GUID, action position, element, both variable sets
          // and the major language-model version as an int.
          var cgData = new InputActionCodeGenerationData(
              Context.VisualObject.MetaObject.ProjectHandle,
              Context.VisualObject.MetaObject.ObjectGuid,
              sourcePos.Position, _elem, vars, allVars,
              (int)Context.MajorLanguageModelVersion);

          // generate Code
          string st = action.GenerateSTCode(cgData);
          // Empty or null ST adds nothing: no code, no used variables and no column action.
          if (!string.IsNullOrEmpty(st))
          {
            st = sourcePos.PositionPragma + st;
            method.AddElementCode(_iElementIndexOrID._iElemIndex,
                LMHelp.Builder, LMHelp.Builder.ParseSTSnippet(st, true));
            // The collector scans the ST text; the names it finds go into the outer _usedVars and
            // into the column action.
            var collector = new VariableExpressionCollector(st, false);
            collector.Collect();
            _parent._usedVars.AddRange(collector.CollectedExpressions);

            // Each snippet is also recorded as a column action only when column input actions were
            // set before Generate.
            if (_parent._columnInputActions != null)
            {
              _parent._columnInputActions.AddColumnInputAction(
                  new ColumnInputAction(
                      inputEvent.MethodName, st, _elem,
                      collector.CollectedExpressions));
            }

            action_nr++;
          }
        }
        // Returns true even if every action was skipped or produced empty ST, so any event with
        // actions advances the event number.
        return true;
      }

      private void GenerateCodeForComplexInput(IComplexInput complexInput)
      {
        // The instance is registered before the cache lookup, so when the implementation is
        // missing only the error message follows it.
        IExpression initExpr = _parent._complexInputInstances.AddInstance(_elem, _inputsFb.FunctionBlock.Name, complexInput);
        InputHandlingFBMethod initMethod = _inputsFb.GetMethod(InitMethod);

        ComplexInputFbWrapper implFb = _parent._complexInputsCache.GetByFbName(complexInput.ImplementationName);
        if (implFb == null)
        {
          AddComplexInputNotInstalledError(complexInput, initMethod);
          return;
        }

        // The order of code is: the Initialize forward, then the event-method forwards, then the
        // tap-specific GetElementInfo code.
        ForwardInitializeCall(initExpr, initMethod, implFb);
        ForwardEventMethods(initExpr, implFb);
        AddPossibleGetElementInfo(complexInput, initExpr);
      }


      /// <summary>
      /// Add Code to explicitly forward method calls to other complex input
      /// methods or set/reset flag, when user input is there.
      /// </summary>
      /// <param name="instance"></param>
      /// <param name="inputWrapper"></param>
      private void ForwardEventMethods(IExpression instance, ComplexInputFbWrapper inputWrapper)
      {
        var forwarder = new InputMethodCallForwarder(LMHelp, inputWrapper);

        // Each event method the implementation needs gets, under this element's index, a call
        // forwarded to the instance.
        foreach (string eventMethod in inputWrapper.NeededEventMethods)
        {
          var method = _inputsFb.GetMethod(eventMethod);
          Debug.Assert(method != null, "method != null");
          method.AddElementCode(_iElementIndexOrID._iElemIndex, LMHelp.Builder,
              forwarder.ForwardCall(instance, eventMethod));
        }
      }

      /// <summary>
      /// Add code to call Initialize method of input FB.
      /// If this method has an owning element input parameter, then
      /// the literal 0 is passed as parameter.
      /// </summary>
      /// <param name="instance"></param>
      /// <param name="initMethod"></param>
      /// <param name="inputWrapper"></param>
      private void ForwardInitializeCall(IExpression instance, InputHandlingFBMethod initMethod, ComplexInputFbWrapper inputWrapper)
      {
        // Nothing is added when the implementation has no Initialize method.
        if (inputWrapper.HasMethod(InitMethod))
        {
          IExpression initParam = null;
          if (inputWrapper.HasOwningElementInitializeParameter())
          {
            // The literal 0 is used only when the implementation's Initialize takes an
            // owning-element parameter; otherwise initParam stays null.
            initParam = LMHelp.Builder.CreateLiteralExpression(null, 0L);
          }

          // The instance expression is duplicated so each generated statement owns its own
          // expression.
          initMethod.AddCodeForAllElements(
              LMHelp.CreateMethodCallStatement(
                  LMHelp.Duplicate(instance), InitMethod,
                  initParam));

        }
      }

      /// <summary>
      /// Method to call: GetElementInfo when TAPInput is used
      /// </summary>
      /// <param name="complexInput"></param>
      /// <param name="instance"></param>
      private void AddPossibleGetElementInfo(IComplexInput complexInput, IExpression instance)
      {
        // Applies only under the version flag and only when the implementation name matches
        // "Visu_TapInput" exactly, with case.
        if (CompilerVersions.GE_V35_8 && complexInput.ImplementationName.Equals("Visu_TapInput"))
        {
          InputHandlingFBMethod method = _inputsFb.GetMethod("GetElementInfo");

          IExpression pClientData = null;

          pClientData = LMHelp.CreateVarExpr("pClientData");

          IExpression condition = LMHelp.CreateMethodCallExpression(LMHelp.Duplicate(instance), "protIsArmed", pClientData);

          IExpression varExpr = LMHelp.Builder.CreateVariableExpression(null, "GetElementInfo");


          // The generated GetElementInfo code for the element is: if the instance's
          // protIsArmed(pClientData) call is true, assign
          // VisuInputs.VISU_INPUT_TAP_INPUT_IN_PROGRESS; then RETURN in either case.
          IExpression assignExpr = LMHelp.Builder.CreateCompoAccessExpression(null, (IExpression)LMHelp.CreateVarExpr("VisuInputs"), (IExpression)LMHelp.CreateVarExpr("VISU_INPUT_TAP_INPUT_IN_PROGRESS"));

          IStatement assignStat = LMHelp.Builder.CreateAssignmentStatement(null, varExpr, assignExpr);

          var blockStatement = LMHelp.CreateSequenceStatement(assignStat);
          var conditionalStatment = LMHelp.Builder.CreateIfStatement(null, condition, blockStatement);


          method.AddElementCode(_iElementIndexOrID._iElemIndex, LMHelp.Builder,
              LMHelp.CreateSequenceStatement(
                  conditionalStatment,
                  LMHelp.Builder.CreateReturnStatement(null, null)));
        }
      }

      private void AddComplexInputNotInstalledError(IComplexInput complexInput, InputHandlingFBMethod initMethod)
      {
        Debug.Assert(complexInput != null, "complexInput != null");
        Debug.Assert(initMethod != null, "initMethod != null");

        // Uses the localized name when the input implements IComplexInput3, and otherwise its
        // Name.
        string implName = complexInput.Name;
        IComplexInput3 cInput3 = complexInput as IComplexInput3;
        if (cInput3 != null)
        {
          implName = cInput3.LocalizedName;
        }
        string msg = string.Format(Strings.Error_ComplexInputNotInstalled_Pattern, implName);
        // The error goes into Initialize for all elements.
        initMethod.AddCodeForAllElements(
            LMHelp.CreateMessageStatement(msg, Severity.Error, true));
      }

      private LanguageModelHelper LMHelp
      {
        get { return _parent._context.LMHelp; }
      }

      private CodeGenContext Context
      {
        get { return _parent._context; }
      }

      /// <summary>
      /// Builds one call from an input-handling event method to the matching method of a
      /// complex-input implementation.
      /// </summary>
      internal class InputMethodCallForwarder
      {
        private ComplexInputFbWrapper _wrapper;

        private LanguageModelHelper _lmHelp;

        public InputMethodCallForwarder(LanguageModelHelper lmHelp, ComplexInputFbWrapper wrapper)
        {
          if (lmHelp == null)
          {
            throw new ArgumentNullException("lmHelp");
          }
          if (wrapper == null)
          {
            throw new ArgumentNullException("wrapper");
          }
          _lmHelp = lmHelp;
          _wrapper = wrapper;
        }

        /// <summary>
        /// Each VAR_INPUT or VAR_INPUT CONSTANT of the callee is matched to a template variable of
        /// the caller event method by case-insensitive name. A callee input with the OwningElement
        /// attribute is matched to the template's owning-element variable instead. Inputs with no
        /// match are left out, so the argument list can be shorter than the callee's inputs.
        /// </summary>
        public IStatement ForwardCall(IExpression instanceTemplate, string methodCaller)
        {
          Debug.Assert(instanceTemplate != null, "instanceTemplate != null");
          Debug.Assert(methodCaller != null, "methodCaller != null");

          var callerMethod = _wrapper.GetMethodInfoToCallInEventMethod(methodCaller);
          Debug.Assert(callerMethod != null);

          List<IExpression> exprs = new List<IExpression>();

          foreach (var input in GetCalleeInputs(callerMethod))
          {
            foreach (VarInfo iVar in FunctionBlockTemplates.InputHandlingTemplate.GetMethod(methodCaller).Variables)
            {
              if (input.Name.Equals(iVar.name, StringComparison.OrdinalIgnoreCase) || (iVar.name.Equals(FunctionBlockTemplates.InputHandlingTemplate.OwningElemVar, StringComparison.OrdinalIgnoreCase) && input.HasAttribute("OwningElement")))
              {
                exprs.Add((IExpression)_lmHelp.Builder.CreateVariableExpression((IExprementPosition)null, iVar.name));
                break;
              }
            }
          }

          // Arguments are passed by template variable name, in the callee's input order.
          return _lmHelp.CreateMethodCallStatement(_lmHelp.Duplicate(instanceTemplate), callerMethod.MethodName, exprs);
        }

        /// <summary>
        /// Yields lazily only input and constant-input variables; outputs and locals are never
        /// passed.
        /// </summary>
        private static IEnumerable<IVisualElementInputVariable> GetCalleeInputs(IVisualElementInputMethod mth)
        {
          foreach (IVisualElementInputVariable var in mth.Variables)
          {
            if (var.VariableType == Operator.VarInput
                || var.VariableType == Operator.VarInputConst)
              yield return var;
          }
        }
      }

    }

    #endregion

    /// <summary>
    /// Holds the instances added during the element loop, so it is complete only after Generate.
    /// </summary>
    public ComplexInputInstances CreatedComplexInputInstances
    {
      get { return _complexInputInstances; }
    }
  }
}
