/*
 * Decides for each chart variable whether it is shown, using online variables registered at
 * construction. The constructor flags fix one of two modes. In trace mode it keeps one visibility
 * variable per trace variable, looked up by position. Otherwise it keeps condition variables from
 * the diagram settings, looked up by variable name. Nothing is registered while the visualization
 * is offline, and both IsVisible overloads then report visible.
 */
namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
    using PELTELOR.ElreVia.ConvertedIECCode;
    using PELTELOR.ElreVia.Core.Components;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisuGenerated;
    using System;
    using System.Collections.Generic;

    internal sealed class VariableVisibilityManager
    {
        /// <summary>
        /// Indexed like diagramSettings5.VariableSettings. An entry is null where that setting has
        /// no visibility value.
        /// </summary>
        private IVisuOnlineVariable[] _visibilityConditionVariables;
        /// <summary>
        /// Maps a setting's variable name to its index in _visibilityConditionVariables, or to -1
        /// when it has no visibility value. It is built together with that array, so both are null
        /// or both are set.
        /// </summary>
        private Dictionary<string, int> _VariableToIndexConditionVariable;
        /// <summary>
        /// Same length and order as the trace variables. Entries stay null for variables that are
        /// not ITraceMgrVariable3 or that carry an empty visibility variable name.
        /// </summary>
        private IVisuOnlineVariable[] _visibilityVariables;

        internal VariableVisibilityManager(IVisualElementIEC visualElementIEC, IComplexElementCallInitializeParameters initParams, ITraceMgrVariable[] variables, IDiagramSettings5 diagramSettings5, bool bVisualizationOnline, bool bTrace, IGlobalContext globalContext)
        {
            if (bVisualizationOnline)
            {
                if (bTrace)
                {
                    if (variables != null)
                    {
                        this._visibilityVariables = new IVisuOnlineVariable[variables.Length];
                        for (int i = 0; i < variables.Length; i++)
                        {
                            if (variables[i] is ITraceMgrVariable3)
                            {
                                ITraceMgrVariable3 variable = (ITraceMgrVariable3) variables[i];
                                string visibilityVariableName = variable.VisibilityVariableName;
                                if (!string.IsNullOrEmpty(visibilityVariableName))
                                {
                                    this._visibilityVariables[i] = initParams.VisuOnlineManager.RegisterVariable(visualElementIEC, visibilityVariableName, globalContext);
                                }
                            }
                        }
                    }
                }
                else if ((diagramSettings5 != null) && (diagramSettings5.VariableSettings.Count > 0))
                {
                    this._visibilityConditionVariables = new IVisuOnlineVariable[diagramSettings5.VariableSettings.Count];
                    this._VariableToIndexConditionVariable = new Dictionary<string, int>();
                    IVisuOnlineManager visuOnlineManager = initParams.VisuOnlineManager;
                    for (int j = 0; j < diagramSettings5.VariableSettings.Count; j++)
                    {
                        if (string.IsNullOrEmpty(diagramSettings5.VariableSettings[j].VisibilityValue))
                        {
                            this._visibilityConditionVariables[j] = null;
                            // Dictionary.Add throws ArgumentException if two settings share a
                            // variable name, and the same holds for the Add in the else branch.
                            this._VariableToIndexConditionVariable.Add(diagramSettings5.VariableSettings[j].VariableName, -1);
                        }
                        else
                        {
                            this._visibilityConditionVariables[j] = visuOnlineManager.RegisterVariable(visualElementIEC, diagramSettings5.VariableSettings[j].VisibilityValue, globalContext);
                            this._VariableToIndexConditionVariable.Add(diagramSettings5.VariableSettings[j].VariableName, j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A variable is visible by default, and only a registered visibility variable whose value
        /// is good can hide it. The value is read as a double and converted, so 0.0 gives false and
        /// any non-zero value such as 2.0 gives true. A negative or too large index also falls back
        /// to visible.
        /// </summary>
        internal bool IsVisible(long lVariableIndex, IGlobalContext globalContext)
        {
            bool bVisible = true;
            if (((this._visibilityVariables != null) && (0L <= lVariableIndex)) && ((lVariableIndex < this._visibilityVariables.Length) && (this._visibilityVariables[(int) lVariableIndex] != null)) && this._visibilityVariables[(int) lVariableIndex].IsGood(globalContext))
            {
                bVisible = Convert.ToBoolean(this._visibilityVariables[(int) lVariableIndex].GetValueAsDouble(globalContext));
            }
            return bVisible;
        }

        internal bool IsVisible(string sVariableName, IGlobalContext globalContext)
        {
            bool bVisible = true;
            // A name that is not in the settings, an index of -1, or a value that is not good all
            // leave the variable visible.
            if ((this._visibilityConditionVariables != null) && this._VariableToIndexConditionVariable.ContainsKey(sVariableName))
            {
                int index = this._VariableToIndexConditionVariable[sVariableName];
                if ((index != -1) && (this._visibilityConditionVariables[index] != null) && this._visibilityConditionVariables[index].IsGood(globalContext))
                {
                    bVisible = Convert.ToBoolean(this._visibilityConditionVariables[index].GetValueAsDouble(globalContext));
                }
            }
            return bVisible;
        }
    }
}
