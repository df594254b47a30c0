/*
 * Variable table for the input-handling template. It reserves the template's locked names at
 * construction and maps hotkeys to template methods. FBVariablesForActions lists the function
 * block inputs recorded per action in a sorted, repeatable order.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Controls;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	internal class InputHandlingVariableDeclarationTable : InputHandlingVariableDeclarationTable_Base
	{
		internal InputHandlingVariableDeclarationTable(IEnumerable<VarInfo> alreadyDeclaredVars)
			: base(alreadyDeclaredVars)
		{
			foreach (string vName in FunctionBlockTemplates.InputHandlingTemplate.LockedVars)
				DeclareUnique(vName);
		}

		public IEnumerable<VarInfo> FBVariablesForActions
		{
			get
			{
				// Sorting with CompareVarArrays makes the output order independent of dictionary
				// order; as an iterator, this runs again on each enumeration.
				List<IVariableToDeclare[]> sortedVarArrays = new List<IVariableToDeclare[]>(this._action2FbVariables.Values);
				sortedVarArrays.Sort(CompareVarArrays);

				foreach (IVariableToDeclare[] var_array in sortedVarArrays)
					foreach (IVariableToDeclare var in var_array)
					{
						VarInfo v = VarInfo.Create();
						// Only the first name and first initial value of each variable are used; a
						// null or empty initial value leaves the variable without one.
						v.name = var.VariableNames[0];
						v.type = var.Type;
						v.vartype = Operator.VarInput;
						if (var.InitialValues != null && !string.IsNullOrEmpty(var.InitialValues[0]))
							v.InitValueString = var.InitialValues[0];
						yield return v;
					}
				yield break;
			}
		}

		/// <summary>
		/// Null arrays sort first, then shorter arrays; equal lengths compare position by position
		/// by Count and then by variable names, culture-sensitively. For example, a one-element
		/// array precedes a two-element one.
		/// </summary>
		private int CompareVarArrays(IVariableToDeclare[] lhs, IVariableToDeclare[] rhs)
		{
			if (lhs == null && rhs == null)
				return 0;
			if (lhs == null && rhs != null)
				return -1;
			if (lhs != null && rhs == null)
				return 1;

			if (lhs.Length != rhs.Length)
				return lhs.Length - rhs.Length;

			for (int i = 0; i < lhs.Length; i++)
			{
				IVariableToDeclare left = lhs[i];
				IVariableToDeclare right = rhs[i];
				if (left.Count != right.Count)
					return left.Count - right.Count;
				for (int k = 0; k < left.Count; k++)
				{
					string left_varname = left.VariableNames[k];
					string right_varname = right.VariableNames[k];
					int result = left_varname.CompareTo(right_varname);
					if (result != 0)
						return result;
				}
			}
			return 0;
		}

		protected override string MethodByHotkey(IHotkey hotkey)
		{
			return FunctionBlockTemplates.InputHandlingTemplate.MethodByHotkey(hotkey);
		}
	}
}
