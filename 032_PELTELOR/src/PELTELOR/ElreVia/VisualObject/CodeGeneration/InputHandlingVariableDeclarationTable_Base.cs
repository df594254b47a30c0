/*
 * Collects the variables that generated input-handling code must declare, grouped by method name,
 * and gives each one a unique identifier. Collect walks the input events and actions of visual
 * elements, and CollectFromHotkeys walks configured hotkeys, which the subclass maps to methods.
 * Both feed AddDeclarations, which stores per-method declarations and per-action FB variable
 * lists. Naming passes then run: in the current path, variables with initial values get scalar
 * "genv" names, the rest are packed into one "arrgenv" array per method and type, and FB variables
 * get "genvInput" names. Every name passes through DeclareUnique's shared case-insensitive
 * registry, seeded by the constructor, and CompilerVersions flags change both order and passes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualEditor.Hotkeys;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualObject.Hotkeys;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
  /// <summary>
  /// Subclasses supply only MethodByHotkey; collection, grouping and naming are all done here.
  /// </summary>
  internal abstract class InputHandlingVariableDeclarationTable_Base
  {
    /// <summary>
    /// Maps each registered name to the next numeric suffix to try for it. It is case-insensitive,
    /// so "GENV" and "genv" count as the same name.
    /// </summary>
    private readonly Dictionary<string, int> _declaredVars = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Per-method variable sets keyed by method name, ignoring case. Entries are created on demand
    /// by AssureMethodAvailable.
    /// </summary>
    private readonly Dictionary<string, InputHandlingMethodVariables> _methods2Variables =
      new Dictionary<string, InputHandlingMethodVariables>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// FB variables per action instance. An action may be added only once, because Dictionary.Add
    /// throws on a repeated key.
    /// </summary>
    protected readonly Dictionary<IInputAction, IVariableToDeclare[]> _action2FbVariables = new Dictionary<IInputAction, IVariableToDeclare[]>();
    /// <summary>
    /// Names of methods where at least one FB variable has the type "__LAZY"; UsingInstanceLazies
    /// reads this set.
    /// </summary>
    private readonly HashSet<string> _methodsWithLazies = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Defaults to false, so Collect passes cgContext.DescriptionTrees unless
    /// SetProcessSubElements(true) was called first.
    /// </summary>
    private bool _bProcessSubElements;

    /// <summary>
    /// Reserves existing names so generated ones never collide with them. A name listed twice also
    /// reserves its suffixed form: "x" then "x" reserves "x" and "x1".
    /// </summary>
    public InputHandlingVariableDeclarationTable_Base(IEnumerable<VarInfo> alreadyDeclaredVars)
    {
      if (alreadyDeclaredVars == null)
        throw new ArgumentNullException("alreadyDeclaredVars");

      foreach (VarInfo ivi in alreadyDeclaredVars)
        DeclareUnique(ivi.name);
    }

    /// <summary>
    /// Only affects later Collect calls, so it must be set before collecting.
    /// </summary>
    internal void SetProcessSubElements(bool bProcessSubElements)
    {
      _bProcessSubElements = bProcessSubElements;
    }

    /// <summary>
    /// An unknown method yields a fresh empty object that is not stored, so changes made to it are
    /// not kept and each lookup returns a new instance.
    /// </summary>
    public InputHandlingMethodVariables this[string stMethod]
    {
      get
      {
        InputHandlingMethodVariables mv;
        if (_methods2Variables.TryGetValue(stMethod, out mv) == false)
          return new InputHandlingMethodVariables();

        return mv;
      }
    }

    /// <summary>
    /// Callers must provide a non-null element sequence and a non-null context.
    /// </summary>
    public void Collect(IEnumerable<IVisualElem> vel, CodeGenContext cgContext)
    {
      if (vel == null)
        throw new ArgumentNullException("vel");
      if (cgContext == null)
        throw new ArgumentNullException("cgContext");

      foreach (IVisualElem ive in vel)
      {
        IInputConfiguration inputConfiguration = null;
        // Picks the overload: the parameterless one when sub-elements are processed, otherwise the
        // one that takes the context's description trees.
        if (_bProcessSubElements)
          inputConfiguration = ive.GetInputConfiguration();
        else
          inputConfiguration = ive.GetInputConfiguration(cgContext.DescriptionTrees);

        foreach (IInputEvent iie in inputConfiguration.InputEvents)
        {
          // The method entry is created even when the event has no actions, so it is then listed
          // with no variables.
          InputHandlingMethodVariables mv = AssureMethodAvailable(iie.MethodName);

          foreach (IInputAction iia in iie.Actions)
          {
            var projHandle = cgContext.VisualObject.MetaObject.ProjectHandle;
            var owningObjectId = cgContext.VisualObject.MetaObject.ObjectGuid;

            AddDeclarations(mv, iia, projHandle, owningObjectId, ive, iie.MethodName);
          }
        }
      }

      // Builds the scalar and array names once all elements are collected, since array bounds
      // depend on the full per-type count.
      if (CompilerVersions.LT_V33_0_10)
        AssignDeclaredVariableNames_Before3301();
      else
        AssignDeclaredVariableNames();

      // Here FB variables are always named, unlike in CollectFromHotkeys, where this step depends
      // on the version.
      AssignDeclaredFbVariableNames();
    }

    /// <summary>
    /// A null configuration adds nothing and also skips every naming pass.
    /// </summary>
    public void CollectFromHotkeys(IHotkeysConfiguration configuration, IMetaObject moCalling)
    {
      if (configuration == null)
        return;

      var finder = new VisualElementForHotkeysFinder(moCalling);
      foreach (var input in configuration.ConfiguredHotkeys)
      {
        // The subclass decides which method each hotkey's code goes into; several hotkeys may
        // share a method entry.
        string method = MethodByHotkey(input.Hotkey);
        var methodVars = AssureMethodAvailable(method);

        var standardAction = (input.InputAction as IExecuteStandardAction);
        var eventsAction = (input.InputAction as ExecuteMouseInputAction);
        if (standardAction != null && standardAction.InputAction != null)
        {
          // An element is required unless the action implements IInputAction2 and reports
          // RequiresElementInstance as false.
          bool requiresVisualElement =
            !(standardAction.InputAction is IInputAction2) ||
            ((IInputAction2)standardAction.InputAction).RequiresElementInstance;
          var visualElement = finder.GetOptionalVisualElement(input.ElementId);

          // A hotkey whose action needs an element that the finder cannot locate contributes no
          // declarations.
          if (!requiresVisualElement || visualElement != null)
            AddDeclarations(methodVars, standardAction.InputAction,
              moCalling.ProjectHandle, moCalling.ObjectGuid, visualElement, method);
        }
        else if (eventsAction != null && eventsAction.CodeGenerationHelp != null &&
                 eventsAction.CodeGenerationHelp is ExecuteMouseEventsDummyInputAction)
        {
          // Mouse-event actions carry a dummy action in CodeGenerationHelp; only that dummy is
          // declared, with no element.
          AddDeclarations(methodVars, (ExecuteMouseEventsDummyInputAction)eventsAction.CodeGenerationHelp,
            moCalling.ProjectHandle, moCalling.ObjectGuid, null, method);
        }
      }

      // Always uses the current naming pass, whatever the compiler version, unlike Collect.
      AssignDeclaredVariableNames();

      if (CompilerVersions.GE_V35_8)
        AssignDeclaredFbVariableNames();
    }

    /// <summary>
    /// The two checks are independent: an action that implements both interfaces adds per-method
    /// declarations and also per-action FB variables.
    /// </summary>
    protected void AddDeclarations(InputHandlingMethodVariables vars, IInputAction action, int nProjectHandle, Guid gdOwningObject, IVisualElem optionalVisualElem,
      string stMethodName)
    {
      if (action is IInputActionHasDeclaration2)
      {
        vars.AddInputActionDeclarations((IInputActionHasDeclaration2)action, nProjectHandle,
          gdOwningObject, optionalVisualElem);
      }

      if (action is IInputActionHasDeclaration4)
      {
        AddInputActionDeclarations((IInputActionHasDeclaration4) action, nProjectHandle,
          gdOwningObject, optionalVisualElem, stMethodName);
      }
    }

    /// <summary>
    /// True when any FB variable collected for this method has the type "__LAZY". The lookup
    /// ignores case.
    /// </summary>
    public bool UsingInstanceLazies(string stMethodName)
    {
      return _methodsWithLazies.Contains(stMethodName);
    }

    /// <summary>
    /// Actions without registered FB variables get an empty array, never null.
    /// </summary>
    public IVariableToDeclare[] GetVariablesToDeclare(IInputAction action)
    {
      IVariableToDeclare[] vars;
      if (!_action2FbVariables.TryGetValue(action, out vars))
        vars = new IVariableToDeclare[0];
      return vars;
    }

    private void AddInputActionDeclarations(IInputActionHasDeclaration4 action, int nProjectHandle, Guid gdOwningObject, IVisualElem elem, string stMethodName)
    {
      // The assert fires only in debug builds; in any build the Add below throws ArgumentException
      // if the same action instance arrives twice.
      Debug.Assert(!_action2FbVariables.ContainsKey(action));
      if (action != null)
      {
        var varsToDeclare = action.GetFbVariablesToDeclare(nProjectHandle, gdOwningObject, elem);
        if (varsToDeclare != null)
        {
          foreach (var varToDeclare in varsToDeclare)
          {
            // string.Equals here is ordinal and case-sensitive, so only the exact spelling
            // "__LAZY" marks the method.
            if (varToDeclare.Type.Equals("__LAZY"))
            {
              // Lazies need to be instantiated in the Post-method
              // this way no __MOVE instructions are generated for the variables
              _methodsWithLazies.Add(stMethodName);
            }
          }

          // A null result is never stored, so GetVariablesToDeclare returns an empty array for
          // that action.
          _action2FbVariables.Add(action, varsToDeclare);
        }
      }
    }

    /// <summary>
    /// Flattens every action's FB variables into one list, then gives each slot its own scalar
    /// name. Two variables with Count 2 and 1 get "genvInput", "genvInput1" and "genvInput2".
    /// </summary>
    private void AssignDeclaredFbVariableNames()
    {
      var varsToDeclare = new List<IVariableToDeclare>();
      foreach (var varsToDeclareArr in _action2FbVariables.Values)
      {
        foreach (var varToDeclare in varsToDeclareArr)
        {
          varsToDeclare.Add(varToDeclare);
        }
      }

      foreach (var varToDeclare in varsToDeclare)
      {
        // A variable with Count 0 gets an empty name array.
        var varNames = new string[varToDeclare.Count];
        for (int nIdx = 0; nIdx < varToDeclare.Count; nIdx++)
          varNames[nIdx] = DeclareUnique("genvInput");  // no arrays

        varToDeclare.VariableNames = varNames;
      }
    }

    protected void AssignDeclaredVariableNames()
    {
      // declarations for FBs and initialized variables are different, therefore keep them seperate
      // they have to be distinguished when allocating variables to declare ST_ARRAYDECLARATION
      var dictArrayVars = new Dictionary<InputHandlingMethodVariables, List<IVariableToDeclare>>();

      // collect all variables to declare and make sure they all have unique names
      // first allocate the static variables, then the variables that require inits
      //   this'll make sure that variables that don't require inits have the lowest indices (avoid issues when scribing back to __INPUT_DATA_DECLARATION)
      var nonArrayVarsToDeclare = CollectVarToDeclareCandidatesForArray(dictArrayVars);
      // Variables that have initial values get plain scalar names, one per slot. Their Count
      // decides how many names they take.
      foreach (var methodVariablesKVP in nonArrayVarsToDeclare)
      {
        foreach (var varsToDeclare in methodVariablesKVP.Value)
        {
          var varNames = new string[varsToDeclare.Count];
          for (int nIdx = 0; nIdx < varsToDeclare.Count; nIdx++)
            varNames[nIdx] = DeclareUnique("genv");  // no arrays

          // Equivalent variables in the same method, such as one tied to an FB destination pin,
          // reuse these names instead of getting new ones.
          var equivVarsToDeclare = methodVariablesKVP.Key.GetAllEquivalentVariables(varsToDeclare);
          foreach (var equivVarToDeclare in equivVarsToDeclare)
            equivVarToDeclare.VariableNames = varNames;
        }
      }

      // specify the declaration signals (and the ARRAYs names and their data bounds)
      foreach (InputHandlingMethodVariables ihmv in this.AllMethods)
      {
        List<IVariableToDeclare> varsToDecl;
        if (!dictArrayVars.TryGetValue(ihmv, out varsToDecl))
          continue;   // no variables with the same type exist for this method

        // Variables without initial values are split by type, and each type becomes one array for
        // this method.
        foreach (KeyValuePair<string, List<IVariableToDeclare>> kvp in BuildArrayDeclarationTable(varsToDecl))
        {
          string stType = kvp.Key;
          List<IVariableToDeclare> varsPerType = kvp.Value;

          // A fresh array name per type and method. The first is "arrgenv", then "arrgenv1", and
          // so on.
          var nDimension1 = DeclareUnique("arrgenv");
          int nArrayCount = 0;
          foreach (var varsToDeclare in varsPerType)
          {
            var varNames = new string[varsToDeclare.Count];
            for (int nIdx = 0; nIdx < varsToDeclare.Count; nIdx++)
              varNames[nIdx] = string.Format("{0}[{1}]", nDimension1, nArrayCount++);  // arrays

            varsToDeclare.VariableNames = varNames;
            varsToDeclare.ArrayDeclaration = InputHandlingArrayDeclaration.UsesArrayDeclarationSignal;

            // may run into a variable tied to an FB destination pin (we need to adopt these names, too)
            var equivVarsToDeclare = ihmv.GetAllEquivalentVariables(varsToDeclare);
            foreach (var equivVarToDeclare in equivVarsToDeclare)
              equivVarToDeclare.VariableNames = varNames;
          }

          // Declares the array with bounds 0 to the last used index, for example 0..2 in the case
          // above.
          ihmv.AddArrayDecl(new InputHandlingArrayDeclaration(stType, nDimension1, 0, nArrayCount - 1));
        }
      }
    }

    /// <summary>
    /// Lists the method entries. From V35_1 they come sorted by method name, ignoring case, so
    /// declarations come out in a stable order.
    /// </summary>
    internal IEnumerable<InputHandlingMethodVariables> AllMethods
    {
      get
      {
        var methods = _methods2Variables.Values;
        // variable declaration order matters when using offset based classes!
        if (CompilerVersions.GE_V35_1)
        {
          // Iterates over a sorted copy, so the stored dictionary itself is left unchanged.
          var cloneEnumerator = new SortedDictionary<string, InputHandlingMethodVariables>(_methods2Variables, StringComparer.OrdinalIgnoreCase).Values;
          foreach (InputHandlingMethodVariables ihmv in cloneEnumerator)
          {
            yield return ihmv;
          }
        }
        else
        {
          foreach (InputHandlingMethodVariables ihmv in methods)
          {
            yield return ihmv;
          }
        }
      }
    }

    /// <summary>
    /// Older naming pass. Unlike the current one, it gives no names to equivalent variables and
    /// walks the methods without sorting them.
    /// </summary>
    private void AssignDeclaredVariableNames_Before3301()
    {
      // declarations for FBs and initialized variables are different, therefore keep them seperate
      // they have to be distinguished when allocating variables to declare ST_ARRAYDECLARATION
      var dictArrayVars = new Dictionary<InputHandlingMethodVariables, List<IVariableToDeclare>>();

      // collect all variables to declare and make sure they all have unique names
      // first allocate the static variables, then the variables that require inits
      //   this'll make sure that variables that don't require inits have the lowest indices (avoid issues when scribing back to __INPUT_DATA_DECLARATION)
      List<IVariableToDeclare> varsToDeclareDefaultInit = new List<IVariableToDeclare>();
      // Fills the scalar list and the per-method array candidates in one pass.
      CollectVarToDeclareCandidatesForArray_Before3301(varsToDeclareDefaultInit, dictArrayVars);
      foreach (var varToDeclare in varsToDeclareDefaultInit)
      {
        var varNames = new string[varToDeclare.Count];
        for (int nIdx = 0; nIdx < varToDeclare.Count; nIdx++)
          varNames[nIdx] = DeclareUnique("genv");  // no arrays

        varToDeclare.VariableNames = varNames;
      }

      // specify the declaration signals (and the ARRAYs names and their data bounds)
      foreach (InputHandlingMethodVariables ihmv in _methods2Variables.Values)
      {
        List<IVariableToDeclare> varsToDecl;
        if (!dictArrayVars.TryGetValue(ihmv, out varsToDecl))
          continue;   // no variables with the same type exist for this method

        foreach (KeyValuePair<string, List<IVariableToDeclare>> kvp in BuildArrayDeclarationTable(varsToDecl))
        {
          string stType = kvp.Key;
          List<IVariableToDeclare> varsPerType = kvp.Value;

          var nDimension1 = DeclareUnique("arrgenv");
          int nArrayCount = 0;
          foreach (var varsToDeclare in varsPerType)
          {
            var varNames = new string[varsToDeclare.Count];
            for (int nIdx = 0; nIdx < varsToDeclare.Count; nIdx++)
              varNames[nIdx] = string.Format("{0}[{1}]", nDimension1, nArrayCount++);  // arrays

            varsToDeclare.VariableNames = varNames;
            varsToDeclare.ArrayDeclaration = InputHandlingArrayDeclaration.UsesArrayDeclarationSignal;
          }

          ihmv.AddArrayDecl(new InputHandlingArrayDeclaration(stType, nDimension1, 0, nArrayCount - 1));
        }
      }
    }

    /// <summary>
    /// Groups variables by type, ignoring case, and each list keeps the order the variables came
    /// in. Types differing only in case share one array.
    /// </summary>
    private Dictionary<string, List<IVariableToDeclare>> BuildArrayDeclarationTable(ICollection<IVariableToDeclare> varsToDeclare)
    {
      var typesToVarsToDeclare = new Dictionary<string, List<IVariableToDeclare>>(StringComparer.OrdinalIgnoreCase);

      foreach (var varToDeclare in varsToDeclare)
      {
        List<IVariableToDeclare> varsPerType;
        if (!typesToVarsToDeclare.TryGetValue(varToDeclare.Type, out varsPerType))
        {
          varsPerType = new List<IVariableToDeclare>();
          typesToVarsToDeclare.Add(varToDeclare.Type, varsPerType);
        }
        varsPerType.Add(varToDeclare);
      }

      return typesToVarsToDeclare;
    }

    private void CollectVarToDeclareCandidatesForArray_Before3301(List<IVariableToDeclare> lstNonArrayVars, Dictionary<InputHandlingMethodVariables, List<IVariableToDeclare>> dictArrayVars)
    {
      Debug.Assert(lstNonArrayVars != null);
      Debug.Assert(dictArrayVars != null);

      // Before V32_0_4 every variable goes to the scalar list, so no arrays are built at all.
      bool useInitialValues = CompilerVersions.GE_V32_0_4;

      // all variables with InitialValue == null are non-array vars
      // in all other cases an array shall be built(!) for such a variable
      //   (for __MOVE'ing the variable into the array we need to know the data type(!))
      foreach (InputHandlingMethodVariables ihmv in _methods2Variables.Values)
      {
        foreach (var varToDeclare in ihmv.AllVariablesToDeclare)
        {
          if (useInitialValues && varToDeclare.InitialValues == null)
          {
            List<IVariableToDeclare> varsToDeclare;
            if (!dictArrayVars.TryGetValue(ihmv, out varsToDeclare))
            {
              varsToDeclare = new List<IVariableToDeclare>();
              dictArrayVars.Add(ihmv, varsToDeclare);
            }
            varsToDeclare.Add(varToDeclare);
          }
          else
          {
            lstNonArrayVars.Add(varToDeclare);
          }
        }
      }
    }

    private IEnumerable<KeyValuePair<InputHandlingMethodVariables, List<IVariableToDeclare>>> CollectVarToDeclareCandidatesForArray(Dictionary<InputHandlingMethodVariables, List<IVariableToDeclare>> dictArrayVars)
    {
      Debug.Assert(dictArrayVars != null, "dictArrayVars != null");

      IEnumerable<KeyValuePair<InputHandlingMethodVariables, List<IVariableToDeclare>>> lstNonArrayVars;
      // From V35_1 a list keeps the per-method groups in the order they were first added;
      // otherwise a dictionary holds them.
      if (CompilerVersions.GE_V35_1)  // Variable declaration order matters when using offset based classes!
        lstNonArrayVars = new List<KeyValuePair<InputHandlingMethodVariables, List<IVariableToDeclare>>>();
      else
        lstNonArrayVars = new Dictionary<InputHandlingMethodVariables, List<IVariableToDeclare>>();

      // Lets the loop below add and look up groups the same way, whichever collection was chosen.
      var lstNonArrayAdapter = new ListOrDictionaryAdapter<InputHandlingMethodVariables, List<IVariableToDeclare>>(lstNonArrayVars);

      // all variables with InitialValue == null are non-array vars
      // in all other cases an array shall be built(!) for such a variable
      //   (for __MOVE'ing the variable into the array we need to know the data type(!))
      foreach (InputHandlingMethodVariables ihmv in _methods2Variables.Values)
      {
        foreach (var varToDeclare in ihmv.AllVariablesToDeclare)
        {
          if (varToDeclare.InitialValues == null)
          {
            List<IVariableToDeclare> varsToDeclare;
            if (!dictArrayVars.TryGetValue(ihmv, out varsToDeclare))
            {
              varsToDeclare = new List<IVariableToDeclare>();
              dictArrayVars.Add(ihmv, varsToDeclare);
            }
            varsToDeclare.Add(varToDeclare);
          }
          else
          {
            List<IVariableToDeclare> varsToDeclare;
            if (!lstNonArrayAdapter.TryGetValue(ihmv, out varsToDeclare))
            {
              varsToDeclare = new List<IVariableToDeclare>();
              lstNonArrayAdapter.Add(ihmv, varsToDeclare);
            }
            varsToDeclare.Add(varToDeclare);
          }
        }
      }

      return lstNonArrayVars;
    }

    /// <summary>
    /// Gives Add and TryGetValue over either a Dictionary or a List of pairs. The constructor
    /// expects exactly one of them.
    /// </summary>
    private class ListOrDictionaryAdapter<T, V> where T : class
    {
      private Dictionary<T, V> _baseDict;
      private List<KeyValuePair<T, V>> _baseList;

      internal ListOrDictionaryAdapter(IEnumerable<KeyValuePair<T, V>> baseColl)
      {
        Debug.Assert(baseColl != null, "baseColl != null");

        _baseDict = baseColl as Dictionary<T, V>;
        _baseList = baseColl as List<KeyValuePair<T, V>>;
        Debug.Assert(_baseDict != null || _baseList != null, "_baseDict != null || _baseList != null");
      }

      internal void Add(T key, V value)
      {
        if (_baseDict != null)
          _baseDict.Add(key, value);
        else
          _baseList.Add(new KeyValuePair<T, V>(key, value));
      }

      internal bool TryGetValue(T key, out V value)
      {
        if (_baseDict != null)
          return _baseDict.TryGetValue(key, out value);

        // Linear search that compares keys by reference, which the class constraint on T makes the
        // meaning of ==.
        KeyValuePair<T, V> kvp = _baseList.Find((toCompare) => toCompare.Key == key);
        // Find returns the default pair, with a null key, when nothing matches. That is how a miss
        // is detected here.
        if (!EqualityComparer<KeyValuePair<T, V>>.Default.Equals(kvp, default(KeyValuePair<T,V>)))
        {
          value = kvp.Value;
          return true;
        }
        
        value = default(V);
        return false;
      }

      internal IEnumerable<KeyValuePair<T, V>> Base
      {
        get
        {
          if (_baseDict != null)
            return _baseDict;
          else
            return _baseList;
        }
      }
    }

    /// <summary>
    /// Returns the existing entry for the method name, ignoring case, or creates and stores an
    /// empty one.
    /// </summary>
    protected InputHandlingMethodVariables AssureMethodAvailable(string stMethod)
    {
      InputHandlingMethodVariables mv;
      if (_methods2Variables.TryGetValue(stMethod, out mv) == false)
      {
        mv = new InputHandlingMethodVariables();
        _methods2Variables.Add(stMethod, mv);
      }

      return mv;
    }

    /// <summary>
    /// Returns stVar itself the first time. Later requests add the lowest free numeric suffix:
    /// "genv", then "genv1", "genv2".
    /// </summary>
    protected string DeclareUnique(string stVar)
    {
      int nRunningIndex;
      if (_declaredVars.TryGetValue(stVar, out nRunningIndex) == false)
      {
        _declaredVars.Add(stVar, 1);
        return stVar;
      }

      // Skips suffixed names already taken, for example ones reserved by the constructor. With
      // "genv1" reserved, the second "genv" becomes "genv2".
      while (_declaredVars.ContainsKey(GetIdentifier(stVar, nRunningIndex)))
      {
        ++nRunningIndex;
      }

      // The recursive call registers the suffixed name as a name of its own, so a later request
      // for "genv1" yields "genv11".
      string result = DeclareUnique(GetIdentifier(stVar, nRunningIndex));
      // Stores the next suffix to try, so the next request starts there instead of searching again
      // from 1.
      _declaredVars[stVar] = nRunningIndex + 1;
      return result;
    }

    /// <summary>
    /// Plain concatenation with no separator, so a base name that ends in a digit can build the
    /// same text as another name plus suffix.
    /// </summary>
    private string GetIdentifier(string stVar, int iNr)
    {
      return string.Format("{0}{1}", stVar, iNr);
    }

    /// <summary>
    /// Maps a hotkey to the name of the method its generated code belongs to.
    /// </summary>
    protected abstract string MethodByHotkey(IHotkey hotkey);
  }
}
