/*
 * Collects generated statements for one method of an input-handling function block and writes them
 * into the underlying method in one pass. Statements meant for all elements come first. They are
 * followed by one CASE over the element-number variable, with a branch per element index in
 * ascending order. Local variables come from an InputHandlingMethodVariables set via
 * DeclareVariables. FillUnderlyingMethod writes the declarations before the implementation.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	[DebuggerDisplay("InputHandlingFBMethod: {_baseMethod.Name}")]
	internal class InputHandlingFBMethod
	{
		private Method _baseMethod;
		/// <summary>
		/// Keyed by element index or ID; SortedList keeps CASE branches ascending, e.g. code added
		/// for 3, then 1, then 3 gives branches 1 and 3, with branch 3 holding both statements in
		/// call order.
		/// </summary>
		private SortedList<int, ISequenceStatement2> _content = new SortedList<int, ISequenceStatement2>();
		private List<IStatement> _codeForAll = new List<IStatement>();
		private InputHandlingMethodVariables _variables;

		public InputHandlingFBMethod(Method m)
		{
			Debug.Assert(m != null, "m != null");
			this._baseMethod = m;
			if (CompilerVersions.GE_V35_8)
				m.AddAttribute(CompileAttributes.ATTRIBUTE_ALLOW_EXTERNAL_VAR_IN_OUT_ACCESS);
		}

		internal Method Method
		{
			get { return _baseMethod; }
		}

		internal void AddCodeForAllElements(IStatement statement)
		{
			if (statement == null)
				throw new ArgumentNullException("statement");
			_codeForAll.Add(statement);
		}

		internal void AddElementCode(int iElementIndexOrID, ILanguageModelBuilder builder, IStatement statement)
		{
			if (builder == null)
				throw new ArgumentNullException("builder");
			if (statement == null)
				throw new ArgumentNullException("statement");

			ISequenceStatement2 seq;
			if (!_content.TryGetValue(iElementIndexOrID, out seq))
			{
				seq = builder.CreateSequenceStatement(null);
				_content.Add(iElementIndexOrID, seq);
			}
			seq.AddStatement(statement);
		}

		#region variable declaration
		/// <summary>
		/// True once DeclareVariables has been called with a non-null set.
		/// </summary>
		internal bool AlreadyDeclared
		{
			get { return _variables != null; }
		}

		internal void DeclareVariables(InputHandlingMethodVariables mthVars)
		{
			_variables = mthVars;
		}
		#endregion

		#region fill underlying
		internal void FillUnderlyingMethod(LanguageModelHelper lmHelp, bool useInstanceLazies)
		{
			System.Diagnostics.Debug.Assert(lmHelp != null, "lmHelp != null");

			if (useInstanceLazies)
				_baseMethod.AddAttribute(CompileAttributes.ATTRIBUTE_USESINSTANCELAZIES);

			this.FillUnderlyingDeclarations();
			this.FillUnderlyingImplementation(lmHelp);
		}

		private void FillUnderlyingImplementation(LanguageModelHelper lmHelp)
		{
			Debug.Assert(lmHelp != null, "lmHelp != null");

			// NOTE: Write always, sequence otherwise might be null!
			_baseMethod.AssureImplementation(lmHelp.Builder);
			foreach (IStatement s in _codeForAll)
				_baseMethod.Implementation.AddStatement(s);
			// No CASE statement is emitted when no element-specific code was added.
			if (_content.Count > 0)
			{
				List<ICase> cases = new List<ICase>();
				foreach (KeyValuePair<int, ISequenceStatement2> p in _content)
					cases.Add(lmHelp.CreateSingleIntegralCase(p.Key, p.Value));
				IExpression condition = lmHelp.Builder.CreateVariableExpression(null, FunctionBlockTemplates.InputHandlingTemplate.ElemNrVar);
				_baseMethod.Implementation.AddStatement(lmHelp.Builder.CreateCaseStatement(null, condition, cases, null));
			}
		}

		private void FillUnderlyingDeclarations()
		{
			// Without a variable set nothing is declared and the warning below is not disabled.
			if (_variables != null)
			{
				foreach (IVariableToDeclare v in _variables.AllVariablesToDeclare)
				{
					// Variables flagged with UsesArrayDeclarationSignal are skipped here; arrays
					// are declared only from ArrayDeclarations below.
					if (v.ArrayDeclaration == InputHandlingArrayDeclaration.UsesArrayDeclarationSignal)
						continue;

					string[] initials = v.InitialValues;
					// The names, and the initial values when given, must both have exactly Count
					// entries.
					if (v.VariableNames.Length != v.Count ||
						initials != null && initials.Length != v.Count)
						throw new System.ArgumentException("Invalid IVariableToDeclare. See specification of the interface");

					for (int i = 0; i < v.Count; i++)
					{
						VarInfo vi = VarInfo.Create();
						vi.name = v.VariableNames[i];
						vi.type = v.Type;
						vi.vartype = Operator.VarLocal;
						if (initials != null)
						{
							// A null entry is rejected, while an empty string means the variable
							// gets no initial value.
							if (initials[i] == null)
								throw new ArgumentNullException("initials", "Invalid IVariableToDeclare. See specification of the interface");
							// ignore empty intials
							if (initials[i] != string.Empty)
								vi.InitValueString = initials[i];
						}
						_baseMethod.DeclareVariable(vi);
					}
				}
				foreach (InputHandlingArrayDeclaration arrayDecl in _variables.ArrayDeclarations)
				{
					VarInfo v = VarInfo.Create();
					v.name = arrayDecl.VariableName;
					// For example, lower bound 1, upper bound 5 and base type INT give ARRAY[1..5]
					// OF INT.
					v.type = string.Format("ARRAY[{0}..{1}] OF {2}", arrayDecl.LowerBound, arrayDecl.UpperBound, arrayDecl.BaseType);
					v.vartype = Operator.VarLocal;
					_baseMethod.DeclareVariable(v);
				}
				if(CompilerVersions.GE_V35_9)
				{
					_baseMethod.DisableWarning(394);
				}
			}
		}
		#endregion
	}
}
