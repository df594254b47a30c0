/*
 * Walks the input configuration of every given visual element and turns the expressions used by
 * its input actions and complex inputs into online variable references. These are collected in an
 * InputVariables instance that RegisterInputVariables creates anew and returns. For each action,
 * Initialize runs first, then IsAvailable, and only available actions reach ProcessInputAction,
 * which feeds every named variable into ProcessVariable. ProcessVariable rewrites the expression
 * through client-ID replacement, the optional preprocessor and visualisation parameter resolution,
 * then handles it as a literal, a local visu variable, a complex expression or a plain online
 * variable, checking write access and the expected type. Problems go to the visu message manager
 * with a source position built from element, event and action numbers; AddErrorMessage also
 * records them in _inputVariables. Complex inputs go to a lazily created collector that is handed
 * this checker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.OnlineExpressionInterpreter;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisuGenerated.Online.LocalVar;
using PELTELOR.ElreVia.VisuGenerated.PluginAccess;
using PELTELOR.ElreVia.VisuGenerated.Visualisation;
using PELTELOR.ElreVia.VisuGenerated.Online;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.VisuGenerated.Input
{
   /// <summary>
   /// Checker for the input variables of visualization elements
   /// </summary>
   internal sealed class InputVariablesChecker : IInputVariablesChecker3
   {
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="createArguments">arguments needed for the creation of visualisation elements</param>
      internal InputVariablesChecker(VisualisationFactoryCreateArguments createArguments)
      {
         // Kept for the whole lifetime: later steps read the online application, the visu message
         // manager, the project handle and the visual object from it.
         _createArguments = createArguments;

         // Only a concrete VisualizationData is stored, because ProcessVariable and
         // ProcessComplexExpression call its ReplaceCurrentClientID, GetVisualization and factory
         // methods; for any other type the assertion fires and the field keeps its default null.
         IVisualizationData visualizationData = createArguments.VisualizationInstance.VisualizationData;
         if (visualizationData is VisualizationData)
         {
            _visualizationData = (VisualizationData) visualizationData;
         }
         else
         {
            Utilities.Assert(false, "IGeneratedVisualizationInstance.VisualizationData is no VisualizationData instance");
         }
      }

      #region IInputVariablesChecker

      #region public IInputVariables RegisterInputVariables(IVisualisationElement[] allVisualElements, IVariablePreprocessor variablePreprocessor)
      /// <summary>
      /// Parses the input variables of all given visual elements
      /// </summary>
      /// <param name="allVisualElements">list of visual elements</param>
      /// <param name="variablePreprocessor">variable preprocessor for certain visual elements</param>
      public IInputVariables RegisterInputVariables(IVisualisationElement[] allVisualElements, IVariablePreprocessor variablePreprocessor)
      {
         // A fresh collection on every call, so results of an earlier call are not mixed in;
         // ProcessVariable and the helpers all write into this field. A null or empty element
         // array returns it empty.
         _inputVariables = new InputVariables();
         if ((null != allVisualElements) && (0 < allVisualElements.Length))
         {
            // Declared once outside the loops and overwritten for every element, so no value
            // carries over between iterations.
            IInputConfiguration inputConfig = null;
            IInputEvent[] inputEvents = null;
            IComplexInput[] complexInputs = null;
            for (int iElement = 0; iElement < allVisualElements.Length; iElement++)
            {
               // Elements without an input configuration contribute neither variables nor
               // messages.
               inputConfig = allVisualElements[iElement].InputConfiguration;
               if (null != inputConfig)
               {
                  // Process the input actions
                  inputEvents = inputConfig.InputEvents;
                  // Events are only examined when the configuration actually has some; a null or
                  // empty event array skips straight to the complex inputs.
                  if ((null != inputEvents) && (0 < inputEvents.Length))
                  {
                     for (int iEvent = 0; iEvent < inputEvents.Length; iEvent++)
                     {
                        // An event with null or empty actions skips the processing loop, but still
                        // reaches the consistency check below, where it produces no messages.
                        if (null != inputEvents[iEvent].Actions)
                        {
                           if (0 < inputEvents[iEvent].Actions.Length)
                           {
                              for (int iAction = 0; iAction < inputEvents[iEvent].Actions.Length; iAction++)
                              {
                                 // True only for the final action of the final event of this
                                 // element. Example: events with 3 and 1 actions flag only event
                                 // 1, action 0; if the last event has no actions, no action is
                                 // flagged.
                                 bool lastInputAction = (iEvent == (inputEvents.Length - 1)) &&
                                    (iAction == (inputEvents[iEvent].Actions.Length - 1));
                                 // The flag is only passed on when the preprocessor supports it,
                                 // and it is set before Initialize and ProcessInputAction so both
                                 // see the current value.
                                 IVariablePreprocessorInputAction variablePreprocessorInputAction = variablePreprocessor as IVariablePreprocessorInputAction;
                                 if (null !=  variablePreprocessorInputAction)
                                 {
                                    variablePreprocessorInputAction.SetLastInputAction(lastInputAction);
                                 }
                                 // Initialize runs for every action, even ones later found
                                 // unavailable, and always before the availability check.
                                 Initialize(inputEvents[iEvent].Actions[iAction], allVisualElements[iElement],
                                             iEvent, iAction, variablePreprocessor);
                                 // IsAvailable reports a message itself for any action that is not
                                 // processed, so nothing is reported here.
                                 if (IsAvailable(inputEvents[iEvent].Actions[iAction], allVisualElements[iElement],
                                                 iEvent, iAction))
                                 {
                                   
                                    // ProcessInputAction casts straight to
                                    // IIntegratedVisuInputAction; this holds because IsAvailable
                                    // returns true only for that type.
                                    ProcessInputAction(inputEvents[iEvent].Actions[iAction], allVisualElements[iElement], 
                                                iEvent, iAction, variablePreprocessor);
                                 }
                              }
                           }
                        }

                        // Collected per event, after all its actions are processed, so consistency
                        // messages follow any processing messages of the same event.
                        List<IInputActionConsistencyCheckResult> messages = new List<IInputActionConsistencyCheckResult>();
                        // Used as a set of already seen message texts; only the keys matter.
                        Dictionary<string, object> consistencyTexts = new Dictionary<string, object>();

                        IInputAction[] actions = inputEvents[iEvent].Actions;
                        if (actions != null)
                        {
                           // Counts every action, including those without a consistency check, so
                           // it matches the action's index in the array.
                           int actionIdx = 0;
                           foreach(IInputAction inputAction in actions)
                           {
                              IInputActionSupportsConsistencyCheck actionWithCheckInterface = inputAction as IInputActionSupportsConsistencyCheck;
                              if (actionWithCheckInterface != null)
                              {
                                 // Same position layout as AddMessage builds: element, compile
                                 // position, configured input, event and action number.
                                 IVisualSourcePosition2 pos = APEnvironment.CreateVisualSourcePosition();
                                 pos.SetElementNumber((short)allVisualElements[iElement].TopLevelPosition);
                                 pos.SetCompilePosition(true);
                                 pos.SetConfiguredInput(true);
                                 pos.ConfiguredInputEventNr = iEvent;
                                 pos.ConfiguredInputActionNr = actionIdx;
                                 // A null result means this action raised nothing for the event.
                                 IInputActionConsistencyCheckResult result = actionWithCheckInterface.CheckConsistency(inputEvents[iEvent], actionIdx, pos.Position, true);
                                 if (result != null)
                                 {
                                    // Deduplication by text. Every text is remembered, even from
                                    // results that do not ask to avoid duplicates. Example:
                                    // results A("x"), B("x", AvoidDuplicates), C("x") keep A and C
                                    // and drop B, since only B checks the set.
                                    bool add = true;
                                    if (result.AvoidDuplicates)
                                    {
                                       add = !consistencyTexts.ContainsKey(result.Message);
                                    }
                                    if (!consistencyTexts.ContainsKey(result.Message))
                                    {
                                       consistencyTexts.Add(result.Message, null); // we don't need the value, just test for key
                                    }
                                    if(add)
                                    {
                                       messages.Add(result);
                                    }
                                 }
                              }
                              ++actionIdx;
                           }
                        }
                        // Reported with the severity and action number carried by each result, not
                        // with actionIdx. They go through AddMessage only, so they are not added
                        // to the InputVariables error list.
                        foreach (IInputActionConsistencyCheckResult cr in messages)
                        {
                           AddMessage(string.Format(StringsVisuGenerated.Error_InputActionsInconsistent, cr.Message), cr.Severity, allVisualElements[iElement], iEvent, cr.ActionNr);
                        }
                     }
                  }
               
                  // Process the complex inputs
                  complexInputs = inputConfig.ComplexInputs;
                  // Complex inputs of an element are processed after all of its input events.
                  if ((null != complexInputs) && (0 < complexInputs.Length))
                  {
                     for (int iCI = 0; iCI < complexInputs.Length; iCI++)
                     {
                        ProcessComplexInput(complexInputs[iCI], allVisualElements[iElement], variablePreprocessor);
                     }
                  }
               }
            }
         }
         // Returned even when nothing was registered; errors are recorded in it alongside the
         // variables.
         return _inputVariables;
      }
      #endregion

      #region private void Initialize(IInputAction inputAction, IVisualisationElement visualElement, int iInputEventNr, int iInputActionNr, IVariablePreprocessor variablePreprocessor)
      /// <summary>
      /// Initializes the input action
      /// </summary>
      /// <param name="inputAction">input action</param>
      /// <param name="visualElement">visual element being currently processed</param>
      /// <param name="iInputEventNr">input event number</param>
      /// <param name="iInputActionNr">input action number</param>
      /// <param name="variablePreprocessor">variable preprocessor</param>
      private void Initialize(IInputAction inputAction, IVisualisationElement visualElement,
                              int iInputEventNr, int iInputActionNr, IVariablePreprocessor variablePreprocessor)
      {
         // Only integrated visu actions are initialized; other action types are left alone here
         // and reported as errors by IsAvailable. The event and action numbers are not used.
         if (inputAction is IIntegratedVisuInputAction)
         {
            ((IIntegratedVisuInputAction)inputAction).Initialize(visualElement.VisualElem, 
                                                                variablePreprocessor, _createArguments.OnlineApplication);
         }
      }
      #endregion

      #region private void AddMessageIfNecessary(IIntegratedVisuInputAction integratedVisuInputAction, IVisualisationElement visualElement, int iInputEventNr, int iInputActionNr, out bool bAvailable)
      /// <summary>
      /// Checks whether the input action is available. 
      /// </summary>
      /// <remarks>
      /// If it is not, adds an error message to the visu message manager.
      /// </remarks>
      /// <param name="integratedVisuInputAction"></param>
      /// <param name="visualElement"></param>
      /// <param name="iInputEventNr"></param>
      /// <param name="iInputActionNr"></param>
      /// <param name="bAvailable"></param>
      private void AddMessageIfNecessary(IIntegratedVisuInputAction integratedVisuInputAction, IVisualisationElement visualElement,
                              int iInputEventNr, int iInputActionNr, out bool bAvailable)
      {
         // Starts as available, so ALWAYS_AVAILABLE and any value without a case leave it true and
         // report nothing.
         bAvailable = true;
         bool messageIsError = false;
         string baseMessage = null;
         string message = null;

         // The three base-message cases format a fixed text with the action's localized name; the
         // two FORMATTED cases take the text supplied by the action itself.
         switch(integratedVisuInputAction.Available)
         {
            case IIntegratedVisuInputActionAvailability.ALWAYS_AVAILABLE:
               break;
            case IIntegratedVisuInputActionAvailability.ALWAYS_UNAVAILABLE:
               bAvailable = false;
               baseMessage = StringsVisuGenerated.InputActionNeverAvailable_Warning;
               break;
            case IIntegratedVisuInputActionAvailability.RESTRICTED_AVAILABLE:
               bAvailable = false;
               baseMessage = StringsVisuGenerated.InputActionNotAvailable_Warning;
               break;
            case IIntegratedVisuInputActionAvailability.UNKNOWN_AVAILABLE:
               bAvailable = false;
               baseMessage = StringsVisuGenerated.InputActionNotYetImplemented_Warning;
               break;
            case IIntegratedVisuInputActionAvailability.FORMATTED_WARNING:
               bAvailable = false;
               message = integratedVisuInputAction.Message;
               break;
            case IIntegratedVisuInputActionAvailability.FORMATTED_ERROR:
               bAvailable = false;
               message = integratedVisuInputAction.Message;
               messageIsError = true;
               break;
         }
         // Every unavailable case is reported at Severity.Error through AddMessage, so these
         // messages reach the message manager but not the InputVariables error list.
         if (!bAvailable)
         {
            if (baseMessage != null)
            {
                message = string.Format(baseMessage, integratedVisuInputAction.LocalizedName);
            }
            // Only FORMATTED_ERROR gets the unsupported-target-feature text appended after a
            // space.
            if (messageIsError)
            {
               AddMessage(message + " " + StringsVisuGenerated.UnsupportedTargetVisuFeature_Error, Severity.Error,
                   visualElement, iInputEventNr, iInputActionNr);
            }
            else
            {
               AddMessage(message, Severity.Error, visualElement, iInputEventNr, iInputActionNr);
            }
         }
      }
      #endregion

      #region private bool IsAvailable(IInputAction inputAction, IVisualisationElement visualElement, int iInputEventNr, int iInputActionNr)
      /// <summary>
      /// Checks whether the input action is available
      /// </summary>
      /// <param name="inputAction">input action</param>
      /// <param name="visualElement">visual element being currently processed</param>
      private bool IsAvailable(IInputAction inputAction, IVisualisationElement visualElement,
                              int iInputEventNr, int iInputActionNr)
      {
         // Starts false, so an action that is not an IIntegratedVisuInputAction is never
         // available.
         bool bAvailable = false;
         if (inputAction is IIntegratedVisuInputAction)
         {
            IIntegratedVisuInputAction integratedVisuInputAction = (IIntegratedVisuInputAction)inputAction;
            AddMessageIfNecessary(integratedVisuInputAction, visualElement, iInputEventNr, iInputActionNr, out bAvailable);
         }
         else
         {
            // Reported through AddErrorMessage, so it is also recorded in the InputVariables error
            // list for the element.
            AddErrorMessage(StringsVisuGenerated.NoIIntegratedVisuInputAction_Error, visualElement, iInputEventNr, iInputActionNr);
         }
         return bAvailable;
      }
      #endregion

      #region private void ProcessInputAction(IInputAction inputAction, IVisualisationElement visualElement, int iInputEventNr, int iInputActionNr, IVariablePreprocessor variablePreprocessor)
      /// <summary>
      /// Processes the input action
      /// </summary>
      /// <param name="inputAction">input action</param>
      /// <param name="visualElement">visual element being currently processed</param>
      /// <param name="iInputEventNr">input event number</param>
      /// <param name="iInputActionNr">input action number</param>
      /// <param name="variablePreprocessor">variable preprocessor</param>
      private void ProcessInputAction(IInputAction inputAction, IVisualisationElement visualElement,
                                    int iInputEventNr, int iInputActionNr, IVariablePreprocessor variablePreprocessor)
      {
            // Unchecked cast; callers only get here after IsAvailable confirmed the type.
            IIntegratedVisuInputAction integratedVisuInputAction = (IIntegratedVisuInputAction)inputAction;
            // get variables
            IInputVariable[] variables;
            // The extended interface gets more context: the project handle and the visual object
            // from the create arguments.
            IIntegratedVisuInputAction2 integratedVisuInputAction2 = integratedVisuInputAction as IIntegratedVisuInputAction2;
            if (integratedVisuInputAction2 != null)
            {
                variables = integratedVisuInputAction2.GetVariables(visualElement.VisualElem,
                                 variablePreprocessor, _createArguments.VisuContainingProjectHandle,
                                 _createArguments.VisualObject,
                                 _createArguments.OnlineApplication);
            }
            else
            {
                variables = integratedVisuInputAction.GetVariables(visualElement.VisualElem,
                                 variablePreprocessor, _createArguments.OnlineApplication);
            }

            // A null or empty result skips the loop, but FinalCheckHasErrors below still runs and
            // receives that same value.
            if (null != variables && (0 < variables.Length))
            {
               for (int iVariable = 0; iVariable < variables.Length; iVariable++)
               {
                  // Variables of type CONVERSION are no variable inputs which can be written to.
                  if (variables[iVariable].RequiredType.Type != null && (variables[iVariable].RequiredType.Type.ToString() == "CONVERSION"))
                  {
                      continue;
                  }

                  // Variables without a name are skipped; the overload called reads write flags
                  // from IInputVariable2 when available.
                  if (!string.IsNullOrEmpty(variables[iVariable].Name))
                  {
                      ProcessVariable(variables[iVariable], variables[iVariable].Name, variables[iVariable].RequiredType,
                                      visualElement, iInputEventNr, iInputActionNr, variablePreprocessor);
                  }
               }
            }

            // Runs after all variables are processed. On errors, the message depends on the
            // action's current Available value; if it reports ALWAYS_AVAILABLE no message is
            // added. The availability result is not used.
            if (integratedVisuInputAction.FinalCheckHasErrors(variables, variablePreprocessor))
            {
                bool dummy = false;
                AddMessageIfNecessary(integratedVisuInputAction, visualElement, iInputEventNr, iInputActionNr, out dummy);
            }
      }
      #endregion

      #region private void ProcessComplexInput(IComplexInput complexInput, IVisualisationElement visualElement, IVariablePreprocessor variablePreprocessor)
      /// <summary>
      /// Processes a complex input
      /// </summary>
      /// <param name="complexInput">complex input to be processed</param>
      /// <param name="visualElement">visual element being currently processed</param>
      /// <param name="variablePreprocessor">variable preprocessor</param>
      private void ProcessComplexInput(IComplexInput complexInput, IVisualisationElement visualElement, IVariablePreprocessor variablePreprocessor)
      {
         // The collector is created and bound to this checker on first access, so it can use
         // ProcessVariable and CreateInstance.
         ComplexInputVariableCollector.ProcessComplexInput(complexInput, visualElement, variablePreprocessor);
      }
      #endregion

      #endregion

      /// <summary>
      /// Issues the write access variable expected error message
      /// </summary>
      ///
      /// <param name="varArgs"> The online variable reference. Can not be null</param>
      /// <param name="elem">visual element contained</param>
      /// <param name="iInputEventNr">number of the input event in which the variable is embedded</param>
      /// <param name="iInputActionNr">number of the input action in which the variable is embedded</param>
      private void IssueWritableVariableExpectedError(IOnlineVarRefCreateArguments varArgs,  IVisualisationElement elem,
                                                      int iInputEventNr, int iInputActionNr)
      {
         // Checked only in debug builds.
         Debug.Assert(null != varArgs, "varArgs != null");

         // The name comes from the create arguments, which callers pass after preprocessing and
         // parameter resolution, so the message shows the resolved expression.
         string sErrorMesssage = string.Format(StringsVisuGenerated.WritableVariableExpected_Error, varArgs.GetVariableName());
         AddErrorMessage(sErrorMesssage, elem, iInputEventNr, iInputActionNr);
      }

      /// <summary>
      /// Determines whether the given varRef is a constant
      /// </summary>
      /// 
      /// <param name="onlVar">online variable reference</param>
      /// 
      /// <returns>true if onlVar is a constant</returns>
      private bool IsConstant(IOnlineVarRef onlVar)
      {
         // Checked only in debug builds.
         Debug.Assert(null != onlVar, "onlVar != null");

         // A reference without the extended interface or without a monitoring expression counts as
         // not constant, so no write error is raised for it.
         IOnlineVarRef6 onlVar6 = onlVar as IOnlineVarRef6;
         if (null == onlVar6)
         {
            return false;
         }

         IMonitoringExpression me = onlVar6.GetMonitoringExpression();
         if (null == me)
         {
            return false;
         }

         // Constant only when the monitoring expression's VarRef carries a constant value.
         return (null != me.VarRef) && (null != me.VarRef.ConstantValue);
      }

       /// <summary>
       /// Resolves one input expression into an online variable reference, registers it, binds it
       /// to the variable, and reports every failure as an error instead of throwing.
       /// </summary>
       public void ProcessVariable(IInputVariable variable, string stExpressionOrg, InputVariableFlags flags, IInputVariableType expectedType,
                                IVisualisationElement visualElement, int iInputEventNr, int iInputActionNr, IVariablePreprocessor variablePreprocessor)
       {
           // Stays null when no expected type is given or when it only names an allowed type
           // class.
           ICompiledType expectedDestinationType = null;
           if (null != expectedType)
           {
               expectedDestinationType = expectedType.Type;
           }
           // The parameter itself is overwritten, so every later error message shows the
           // expression after client-ID replacement.
           stExpressionOrg = _visualizationData.ReplaceCurrentClientID(stExpressionOrg);


           // The visualisation of the element, used both for parameter resolution and for creating
           // the online variable.
           IVisualisationIEC visualisationIEC = _visualizationData.GetVisualization(visualElement.VisualElementIEC);
           IOnlineVarRefCreateArguments onlineVarRefCreateArguments = _visualizationData.GetOnlineVarRefCreateArgumentsFactory().CreateInstance(stExpressionOrg,
                                                                                                expectedDestinationType);

           // A preprocessor with the extended interface may replace the create arguments entirely;
           // later steps use the returned object.
           IVariablePreprocessor2 variablePreprocessor2 = variablePreprocessor as IVariablePreprocessor2;
           if (variablePreprocessor2 != null)
           {
               onlineVarRefCreateArguments = variablePreprocessor2.PreprocessVariableExpression(onlineVarRefCreateArguments, visualElement);
           }

           // Stays NotParameterized unless the visualisation supports parameter access; only
           // IsLocalVisuVariable changes how the reference is obtained below.
           var visualisationParameterType = VisualisationParameterType.NotParameterized;
           IVisualisationIECParameterAccess3 visualisationIEC2 = visualisationIEC as IVisualisationIECParameterAccess3;
           if (null != visualisationIEC2)
           {
               onlineVarRefCreateArguments = visualisationIEC2.ResolveParameters(onlineVarRefCreateArguments, out visualisationParameterType);
           }

           // Literals are handled completely there and return true even when they produced an
           // error, so processing stops here either way.
           if (ProcessIfLiteral(variable, expectedType, visualElement, iInputEventNr, iInputActionNr, onlineVarRefCreateArguments))
           {
               //constant
               if (((int)flags & (int)InputVariableFlags.IsWriteVariable) == (int)InputVariableFlags.IsWriteVariable)
               {
                   IssueWritableVariableExpectedError(onlineVarRefCreateArguments, visualElement, iInputEventNr, iInputActionNr);
               }
               return;
           }

           // Every failure from here on is turned into an InvalidExpression error for this
           // expression instead of escaping to RegisterInputVariables.
           try
           {
               IOnlineVarRef onlVar = null;
               // Local visu variables are looked up through the visualisation itself, which then
               // must act as the var ref provider.
               if (VisualisationParameterType.IsLocalVisuVariable == visualisationParameterType)
               {
                   Debug.Assert( null != visualisationIEC2 );
                   var varRefProvider = visualisationIEC2 as IOnlineVarRefProvider2;
                   Utilities.Assert(varRefProvider != null, "varRefProvider != null");
                   onlVar = varRefProvider.GetVarRef(onlineVarRefCreateArguments);
               }
               else
               {
                   //local variable or constant value
                   IExpression expression = null;
                   // Complex expressions are registered by ProcessComplexExpression and leave here
                   // without the type check below.
                   if (Utilities.IsComplexExpression(onlineVarRefCreateArguments, out expression))
                   {
                       //check if the result is a array or structure
                       ProcessComplexExpression(variable, stExpressionOrg, visualElement, iInputEventNr,
                                                iInputActionNr,
                                                onlineVarRefCreateArguments);
                       // A complex expression with the write flag always gets the
                       // writable-variable error, after it has been registered.
                       if (((int)flags & (int)InputVariableFlags.IsWriteVariable) == (int)InputVariableFlags.IsWriteVariable)
                       {
                           IssueWritableVariableExpectedError(onlineVarRefCreateArguments, visualElement, iInputEventNr, iInputActionNr);
                       }
                       return;
                   }
                   // Plain variable references are created from the resolved arguments in the
                   // element's visualisation.
                   onlVar = OnlineUtilities.CreateOnlineVariable(onlineVarRefCreateArguments,
                                                                 _visualizationData, visualisationIEC);

                   // A write variable that resolves to a constant is reported, but processing
                   // continues, so it can still be registered below.
                   if (((int)flags & (int)InputVariableFlags.IsWriteVariable) == (int)InputVariableFlags.IsWriteVariable)
                   {
                       if (IsConstant(onlVar))
                       {
                           IssueWritableVariableExpectedError(onlineVarRefCreateArguments, visualElement, iInputEventNr, iInputActionNr);
                       }
                   }
               }

               // Without an expected type the expression is reported as invalid and the reference
               // is not registered.
               if (null != expectedType)
               {
                   ICompiledType effectiveType;
                   // On success the reference is registered under the resolved create arguments
                   // and the element's IEC element.
                   if (HasCorrectType(onlVar, expectedType, out effectiveType))
                   {
                       _inputVariables.Add(onlineVarRefCreateArguments, onlVar, visualElement.VisualElementIEC);
                       if (null != variable)
                       {
                           variable.OnlineVarRef = onlVar;
                       }
                   }
                   else if (null != effectiveType)
                   {
                       TypeClass requiredTypeClass = DetermineRequiredTypeClass(expectedType);
                       string stErrorMessage = string.Format(StringsVisuGenerated.InvalidVariableType_Error, stExpressionOrg,
                                                          requiredTypeClass, effectiveType);
                       AddErrorMessage(stErrorMessage, visualElement, iInputEventNr, iInputActionNr);
                       // Release the invalid variable here otherwise the variable reference counter is not zero
                       // on the exit and we get the assertion failure in the Core.dll
                       onlVar.Release();
                   }
                   else
                   {
                      // No determinable type at all means the expression itself could not be
                      // typed.
                      string stErrorMessage = string.Format(StringsVisuGenerated.InvalidExpression_Error, stExpressionOrg);
                      AddErrorMessage(stErrorMessage, visualElement, iInputEventNr, iInputActionNr);
                   }
               }
               else
               {
                  string stErrorMessage = string.Format(StringsVisuGenerated.InvalidExpression_Error, stExpressionOrg);
                  AddErrorMessage(stErrorMessage, visualElement, iInputEventNr, iInputActionNr);
               }
           }
           catch (InvalidVarRefException)
           {
               // Invalid references get the plain message; any other exception below adds its text
               // in parentheses, for example "... (reason)".
               string stErrorMessage = string.Format(StringsVisuGenerated.InvalidExpression_Error, stExpressionOrg);
               AddErrorMessage(stErrorMessage, visualElement, iInputEventNr, iInputActionNr);
           }
           catch (Exception e)
           {
               string stErrorMessage = string.Format(StringsVisuGenerated.InvalidExpression_Error, stExpressionOrg) +
                   string.Format(" ({0})", e.Message);
               AddErrorMessage(stErrorMessage, visualElement, iInputEventNr, iInputActionNr);
           }
       }

       public void ProcessVariable(IInputVariable variable, string stExpressionOrg, IInputVariableType expectedType,
                                IVisualisationElement visualElement, int iInputEventNr, int iInputActionNr, IVariablePreprocessor variablePreprocessor)
       {
           // Variables without the extended interface get None, which turns off every write-access
           // check.
           InputVariableFlags flags = InputVariableFlags.None;
           IInputVariable2 inputVariable2 = variable as IInputVariable2;
           if (inputVariable2 != null)
           {
               flags = inputVariable2.Flags;
           }
           ProcessVariable(variable, stExpressionOrg, flags, expectedType, visualElement, iInputEventNr, iInputActionNr, variablePreprocessor);
       }

       private void ProcessComplexExpression(IInputVariable variable, string stExpressionOrg, IVisualisationElement visualElement,
                                             int iInputEventNr, int iInputActionNr, IOnlineVarRefCreateArguments onlineVarRefCreateArguments)
       {
           // Same visualisation as in ProcessVariable; it serves both as var ref provider and as
           // parameter access.
           IVisualisationIEC visualizationIEC = _visualizationData.GetVisualization(visualElement.VisualElementIEC);
           IOnlineVarRefProvider2 varRefProvider = visualizationIEC as IOnlineVarRefProvider2;
           IVisualisationIECParameterAccess3 visualisationIEC2 = visualizationIEC as IVisualisationIECParameterAccess3;
           // Defaults used when no visu parameter is involved: any result class and a type taken
           // from the parsed expression.
           TypeClass enumExpectedResultType = TypeClass.Any;
           ICompiledType expectedResultType = null;
           if (null != visualisationIEC2)
           {
               bool foundVisuParameter;
               // Only the replaced copy is used to work out the expected type; parsing below still
               // uses the original arguments.
               IOnlineVarRefCreateArguments createArguments = visualisationIEC2.VisualisationParameters.ReplaceVisuLocalVariables(onlineVarRefCreateArguments, out foundVisuParameter);
               if (foundVisuParameter)
               {
                   Utilities.TryToDetermineExpressionType(createArguments, varRefProvider, ref expectedResultType, ref enumExpectedResultType);
               }
           }
           OnlineExpressionException exception = null;
           // Parse reports failures through the out parameter instead of throwing.
           IOnlineExpression onlineExpression = PluginAccess.OnlineExpressionInterpreterAccess.Parse(
                                                         onlineVarRefCreateArguments, enumExpectedResultType,
                                                         varRefProvider, out exception);
           if (null != exception)
           {
               string stErrorMessage = string.Format(StringsVisuGenerated.InvalidExpression_Error1, stExpressionOrg, exception.Message);
               // Unsupported expression usage gets the extra unsupported-target-feature text
               // appended.
               if (OnlineExpressionExceptionType.UnsupportedExpressionUsage == exception.Type)
               {
                   AddErrorMessage(stErrorMessage + " " + StringsVisuGenerated.UnsupportedTargetVisuFeature_Error, visualElement, iInputEventNr, iInputActionNr);
               }
               else
               {
                   AddErrorMessage(stErrorMessage, visualElement, iInputEventNr, iInputActionNr);
               }
           }
           else
           {
               PrereleaseChecks.Assert(null != onlineExpression, "No online expression returned");
               //Store the Monitoring Expression too, in order to have a grip at our created temporary variable
               if (null == expectedResultType)
               {
                   // A type found through the visu parameters wins over the parsed expression's
                   // own result type.
                   expectedResultType = onlineExpression.ResultingCompiledType;
               }
               // The created expression is passed on together with the visualization data before
               // it gets wrapped below.
               OnlineUtilities.OnlineExpressionCreated(onlineExpression, _visualizationData);

               // The original expression text is kept in the reference for display.
               IOnlineVarRef onlVar = new LocalVisualizationExpressionVarRef(onlineExpression, expectedResultType, stExpressionOrg);

               _inputVariables.Add(onlineVarRefCreateArguments, onlVar, visualElement.VisualElementIEC);
               if (null != variable)
               {
                   variable.OnlineVarRef = onlVar;
               }
           }
       }

       /// <summary>
       /// Determines whether the expression is literal valid and set the create arguments to the input variable.
       /// </summary>
       ///
       /// <param name="variable">input variable </param>
       /// <param name="expectedType">expected input variable type</param>
       /// <param name="visualElement">visual element containing the literal input variable with it's create arguments (visual element number and position).</param>
       /// <param name="iInputEventNr">number of the input event in which the literal input variable is embedded</param>
       /// <param name="iInputActionNr">number of the input action in which the literal input variable is embedded</param>
       /// <param name="onlineVarRefCreateArguments">contain the literal expression as varRefExpression and the ExpectedResultCompiledType</param>
       ///
       ///<returns>true, if the expression is a constant otherwise false</returns>
       private bool ProcessIfLiteral(IInputVariable variable, IInputVariableType expectedType, IVisualisationElement visualElement, int iInputEventNr, int iInputActionNr, IOnlineVarRefCreateArguments onlineVarRefCreateArguments)
       {
           // Filled by ConstantChecker only when the name is a literal; otherwise the method
           // returns false and nothing else happens.
           object obVarRefValue = null;
           TypeClass tcVarRefType = TypeClass.Any;
           if (ConstantChecker.IsConstant(onlineVarRefCreateArguments.GetVariableName(), out obVarRefValue, out tcVarRefType))
           {
               // Constants
               TypeClass desiredType = DetermineRequiredTypeClass(expectedType, tcVarRefType);

               try
               {
                   // An unconstrained expected type takes the literal's own class, for example Int
                   // for a literal parsed as Int.
                   if (TypeClass.Any == desiredType)
                   {
                       desiredType = tcVarRefType;
                   }
                   // None means no acceptable class, for example when no expected type is given;
                   // this is reported as an invalid expression using the literal's value.
                   if (TypeClass.None != desiredType)
                   {
                       string value = ConverterToIEC.GetLiteralText(obVarRefValue, desiredType);

                       // The constant is registered like any other variable, so the input works
                       // with a fixed value.
                       IOnlineVarRef onlVar = new ConstantOnlineVarRef(obVarRefValue, desiredType);
                       _inputVariables.Add(onlineVarRefCreateArguments, onlVar, visualElement.VisualElementIEC);
                       if (null != variable)
                       {
                           variable.OnlineVarRef = onlVar;
                       }
                   }
                   else
                   {
                       string stErrorMessage = string.Format(StringsVisuGenerated.InvalidExpression_Error, (object)obVarRefValue);
                       AddErrorMessage(stErrorMessage, visualElement, iInputEventNr, iInputActionNr);
                   }
               }
               catch (Exception)
               {
                   // Any exception in the block above reports the literal and the class it was to
                   // be converted to.
                   string stErrorMessage = string.Format(StringsVisuGenerated.InvalidConstantType_Error, obVarRefValue.ToString(), desiredType.ToString());
                   AddErrorMessage(stErrorMessage, visualElement, iInputEventNr, iInputActionNr);
               }
               // True whenever the name is a literal, even after an error, so the caller does not
               // process it as a variable.
               return true;
           }
           return false;
       }

       /// <summary>
       /// With Any as the wished-for class, a list of allowed classes matches only if it contains
       /// Any itself.
       /// </summary>
       private TypeClass DetermineRequiredTypeClass(IInputVariableType type)
       {
           return DetermineRequiredTypeClass(type, TypeClass.Any);
       }

       /// <summary>
       /// Maps an expected type to one concrete class: null gives None, a concrete type gives its
       /// class, and the generic classes map to the widest matching class.
       /// </summary>
       private TypeClass DetermineRequiredTypeClass(IInputVariableType type, TypeClass desiredTypeClass)
       {
           if (null == type)
           {
               return TypeClass.None;
           }
            else if (null != type.Type)
           {
               return type.Type.Class;
           }
           TypeClass allowedType = type.AllowedTypeClass;
           switch (allowedType)
           {
               case TypeClass.Any:
                   return TypeClass.Any;

               case TypeClass.AnyNum:
                   // Example: AnyNum and AnyReal both map to LReal, AnyInt to ULInt, AnyDate to
                   // DateAndTime.
                   return TypeClass.LReal;

               case TypeClass.AnyDate:
                   return TypeClass.DateAndTime;

               case TypeClass.AnyInt:
                   return TypeClass.ULInt;

               case TypeClass.AnyReal:
                   return TypeClass.LReal;

               default:
                   {
                       // Any other class, including a single concrete one, is accepted only
                       // through the allowed class list. Example: list {Int, Real} with desired
                       // Int gives Int, and without the list the result is None.
                       IInputVariableType2 type2 = type as IInputVariableType2;
                       if (null != type2)
                       {
                           if (null != type2.AllowedTypeClasses)
                           {
                               foreach (TypeClass tc in type2.AllowedTypeClasses)
                               {
                                   if (tc == desiredTypeClass)
                                   {
                                       return desiredTypeClass;
                                   }
                               }
                           }
                       }
                       return TypeClass.None;
                   }
           }
       }

       private bool HasCorrectType(IOnlineVarRef onlineVar, IInputVariableType expectedType, out ICompiledType effectiveType)
       {
           // Checked only in debug builds; ProcessVariable calls this only with a non-null
           // expected type.
           Debug.Assert( null != expectedType );

           effectiveType = null;
           // A fully unconstrained type accepts anything and leaves effectiveType null.
           if ((null == expectedType.Type) && (TypeClass.Any == expectedType.AllowedTypeClass))
           {
               return true;
           }

           // The actual type comes from the reference's expression; without one it stays null.
           if (null != onlineVar.Expression)
           {
               effectiveType = onlineVar.Expression.Type;
           }

           // False with a null effectiveType tells the caller the expression itself has no type,
           // not that the type is wrong.
           if (null == effectiveType)
           {
               return false;
           }
            // A concrete expected type is checked for compatibility, using the application's
            // global scope when both the scope and the extended type interface are available.
            if (null != expectedType.Type)
            {
                ICompiledType2 effectiveType2 = effectiveType as ICompiledType2;

                ICompileContext cc =
                    (ICompileContext) ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).GetCompileContext(
                                          _createArguments.OnlineApplication);
                IScope2 scope = cc != null ? cc.CreateGlobalIScope() as IScope2 : null;
                if (effectiveType2 != null && scope != null)
                {
                    return effectiveType2.IsCompatible(expectedType.Type, scope);
                }
                return effectiveType.IsCompatible(expectedType.Type);
            }

           // Otherwise only the class of the actual type is compared with the allowed class.
           TypeClass cType = effectiveType.Class;
           switch (expectedType.AllowedTypeClass)
           {
               case TypeClass.AnyBit:
                   return IsBitType(cType);

               case TypeClass.AnyDate:
                   return (TypeClass.Date == cType) || (TypeClass.DateAndTime == cType) ||
                       (TypeClass.TimeOfDay == cType) || (TypeClass.Time == cType);

               // AnyInt also accepts the bit string classes; AnyNum accepts integers, reals and
               // bit strings.
               case TypeClass.AnyInt:
                   return IsIntegerType(cType) || IsBitType(cType);

               case TypeClass.AnyNum:
                   return IsIntegerType(cType) || IsRealType(cType) || IsBitType(cType);

               case TypeClass.AnyReal:
                   return IsRealType(cType);

                // Bool and Bit are treated as interchangeable.
                case TypeClass.Bool:
                case TypeClass.Bit:
                    return TypeClass.Bool == cType ||
                           TypeClass.Bit == cType;

               default:
                   {
                       //expected type is not only a type class, but a list of possible type classes
                       bool hit = false;
                       IInputVariableType2 type2 = expectedType as IInputVariableType2;
                       if (null != type2)
                       {
                           ICollection<TypeClass> classes = type2.AllowedTypeClasses;
                           if (null != classes)
                           {
                               foreach (TypeClass tc in classes)
                               {
                                   hit = (cType == tc);
                                   if (hit)
                                   {
                                       break;
                                   }
                               }
                           }
                       }
                       return hit;
                   }
           }
       }

       /// <summary>
       /// Bool is not included; Bool is matched only by the Bool/Bit case in HasCorrectType.
       /// </summary>
       private bool IsBitType(TypeClass typeToCheck)
       {
           return (TypeClass.Bit == typeToCheck) || (TypeClass.Byte == typeToCheck) || (TypeClass.Word == typeToCheck) ||
           (TypeClass.DWord == typeToCheck) || (TypeClass.LWord == typeToCheck);
       }

       /// <summary>
       /// Covers the signed and unsigned integers from 8 to 64 bits.
       /// </summary>
       private bool IsIntegerType(TypeClass typeToCheck)
       {
           return (TypeClass.SInt == typeToCheck) || (TypeClass.USInt == typeToCheck) || (TypeClass.Int == typeToCheck) || (TypeClass.UInt == typeToCheck) ||
           (TypeClass.DInt == typeToCheck) || (TypeClass.UDInt == typeToCheck) || (TypeClass.LInt == typeToCheck) || (TypeClass.ULInt == typeToCheck);
       }

       /// <summary>
       /// Only the two floating point classes.
       /// </summary>
       private bool IsRealType(TypeClass typeToCheck)
       {
           return (TypeClass.Real == typeToCheck) || (TypeClass.LReal == typeToCheck);
       }

       /// <summary>
       /// Records the error in the InputVariables collection for the element and also reports it to
       /// the message manager.
       /// </summary>
       private void AddErrorMessage(string stErrMsg, IVisualisationElement visualElement, int iInputEventNr, int iInputActionNr)
      {
         _inputVariables.AddError(visualElement.VisualElementIEC, stErrMsg);
           AddMessage(stErrMsg, Severity.Error, visualElement, iInputEventNr, iInputActionNr);
      }

      /// <summary>
      /// Adds a message to the visu message manager associated with the visual element.
      /// </summary>
      /// <param name="stMessage">message to add to the message manager</param>
      /// <param name="severity">severity level of the message.</param>
      /// <param name="visualElement">visual element the check result refers to</param>
      /// <param name="iInputEventNr">number of the input event being checked when the message happened</param>
      /// <param name="iInputActionNr">number of the input action being checked when the message happened</param>
      private void AddMessage(string stMessage, Severity severity, IVisualisationElement visualElement, int iInputEventNr, int iInputActionNr)
      {
         // The position carries the element's top-level position cast to short plus the event and
         // action numbers, so the message refers to that input action.
         IVisualSourcePosition2 pos = APEnvironment.CreateVisualSourcePosition();
           pos.SetElementNumber((short) visualElement.TopLevelPosition);
           pos.SetCompilePosition(true);
         pos.SetConfiguredInput(true);
         pos.ConfiguredInputEventNr = iInputEventNr;
         pos.ConfiguredInputActionNr = iInputActionNr;

         long lPosition = pos.Position;
         // Only Warning goes out as a warning; every other severity is added as an error.
         if (Severity.Warning == severity)
         {
            _createArguments.VisuMessageManager.AddWarning(stMessage, lPosition);
         }
         else
         {
            _createArguments.VisuMessageManager.AddError(stMessage, lPosition);
         }
      }

       /// <summary>
       /// Creates an expected type that only names an allowed type class.
       /// </summary>
       public IInputVariableType CreateInstance(TypeClass typeClass)
      {
         return new InputVariableType(typeClass);
      }

       /// <summary>
       /// Creates an expected type bound to a concrete compiled type, which HasCorrectType checks
       /// for compatibility.
       /// </summary>
       public IInputVariableType CreateInstance(ICompiledType type)
      {
         return new InputVariableType(type);
      }

      #region private fields
      //factory arguments to be used to create visual elements
      private VisualisationFactoryCreateArguments _createArguments;

      /// the converter to IEC literal texts
      private IConverterToIEC _converterToIEC;

      //the visual elements' input variables register for visual element instances checked
      private InputVariables _inputVariables;
      //the visu container visualization run-time representation
      private VisualizationData _visualizationData;
       /// <summary>
       /// Created on first use through the ComplexInputVariableCollector property.
       /// </summary>
       private IComplexInputVariableCollector _complexInputVariableCollector;

       #endregion

       #region private properties

       /// <summary>
       /// The collector is initialized with this checker once, on first access, and reused for all
       /// later complex inputs.
       /// </summary>
       private IComplexInputVariableCollector ComplexInputVariableCollector
       {
           get
           {
               if (null == _complexInputVariableCollector)
               {
                   _complexInputVariableCollector = new ComplexInputVariableCollector();
                   _complexInputVariableCollector.Initialize(this);
               }
               return _complexInputVariableCollector;
           }
       }
       
      /// <summary>
      /// Fetched from LanguageModelManagerAccess on first access and cached for later calls.
      /// </summary>
      private IConverterToIEC ConverterToIEC
      {
         get
         {
            if (null == _converterToIEC)
            {
               _converterToIEC = LanguageModelManagerAccess.ConverterToIEC;
            }

            return _converterToIEC;
         }
      }

      #endregion
   }
}
