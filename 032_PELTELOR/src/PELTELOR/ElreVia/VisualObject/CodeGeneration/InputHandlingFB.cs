/*
 * Wraps a function block and hands out one cached method wrapper per method name, ignoring letter
 * case. Callers add code through those wrappers. GetCode then sets the block's base to
 * VisuFbInputBase2 and fills each requested method. It also deletes the language models of methods
 * no wrapper was requested for.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	[DebuggerDisplay("InputHandlingFB: {_fb.Name}")]
	internal class InputHandlingFB
	{
		private FunctionBlock _fb;
		private Dictionary<string, InputHandlingFBMethod> _methods = new Dictionary<string, InputHandlingFBMethod>(StringComparer.OrdinalIgnoreCase);

		public InputHandlingFB(FunctionBlock fb)
		{
			Debug.Assert(fb != null, "fb != null");
			_fb = fb;
		}

		internal FunctionBlock FunctionBlock
		{
			get { return _fb; }
		}

		/// <summary>
		/// The first request for a name creates the wrapper around _fb.GetMethod(name); later
		/// requests in any letter case return that same instance.
		/// </summary>
		internal InputHandlingFBMethod GetMethod(string name)
		{
			InputHandlingFBMethod retVal;
			if (!_methods.TryGetValue(name, out retVal))
			{
				retVal = new InputHandlingFBMethod(_fb.GetMethod(name));
				_methods.Add(name, retVal);
			}
			return retVal;
		}

		internal IEnumerable<InputHandlingFBMethod> UsedMethods
		{
			get { return _methods.Values; }
		}

		internal FunctionBlock GetCode(int projectHandle, LanguageModelHelper lmHelp, InputHandlingVariableDeclarationTable_Base variables)
		{
			Debug.Assert(lmHelp != null, "lmHelp != null");
			Debug.Assert(variables != null, "variables != null");

			_fb.BaseExpression = lmHelp.Builder.CreateVariableExpression(null, "VisuFbInputBase2");
			// Starts from every method present before RemoveUnusedMethods runs and strikes out the
			// used ones, leaving the GUIDs whose language models are removed below.
			HashSet<Guid> removeList = new HashSet<Guid>();
			foreach (Method m in _fb.Methods)
				removeList.Add(m.LanguageModelGuid);

			foreach (InputHandlingFBMethod m in UsedMethods)
			{
				m.FillUnderlyingMethod(lmHelp, variables.UsingInstanceLazies(m.Method.Name));
				removeList.Remove(m.Method.LanguageModelGuid);
			}
			_fb.RemoveUnusedMethods();
			
			foreach(Guid g in removeList)
				LanguageModelUtils.RemoveLanguageModelOfObject(projectHandle, g);
			
			return _fb;
		}
	}
}
