using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// An installed complex input's block as the inputs generator forwards to it: written from its
	/// caller, which calls the block's Initialize (passing the owning element where the block asks
	/// for one) and, in each of the inputs block's event methods the complex input also has, the
	/// method of the same name.
	/// </summary>
	internal class ComplexInputFbWrapper
	{
		/// <summary>The attribute marking the input that takes the owning element.</summary>
		private const string OwningElementAttribute = "OwningElement";

		private const string InitializeMethod = "Initialize";

		/// <summary>The start of the event methods' names.</summary>
		private const string EventMethodPrefix = "EXECUTE";

		private readonly IVisualElementInput _input;

		internal ComplexInputFbWrapper(IVisualElementInput input)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}
			_input = input;
		}

		/// <summary>Whether the block has a method of that name (IEC names ignore case).</summary>
		internal bool HasMethod(string stMethodName)
		{
			return FindMethod(stMethodName) != null;
		}

		/// <summary>Whether the block's Initialize has an input that takes the owning element.</summary>
		internal bool HasOwningElementInitializeParameter()
		{
			IVisualElementInputMethod init = FindMethod(InitializeMethod);
			if (init != null)
			{
				foreach (IVisualElementInputVariable var in init.Variables)
				{
					if (IsInput(var) && var.HasAttribute(OwningElementAttribute))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>The inputs block's event methods (its template methods named EXECUTE..., as the input events' methods are) that the block also has.</summary>
		internal IEnumerable<string> NeededEventMethods
		{
			get
			{
				foreach (string stMethod in FunctionBlockTemplates.GetAllInputMethodNames())
				{
					if (stMethod.StartsWith(EventMethodPrefix, StringComparison.OrdinalIgnoreCase) && HasMethod(stMethod))
					{
						yield return stMethod;
					}
				}
			}
		}

		/// <summary>The block's method to call in the inputs block's event method of that name, or null.</summary>
		internal IVisualElementInputMethod GetMethodInfoToCallInEventMethod(string stEventMethod)
		{
			return FindMethod(stEventMethod);
		}

		private IVisualElementInputMethod FindMethod(string stMethodName)
		{
			foreach (IVisualElementInputMethod method in _input.Methods)
			{
				if (string.Equals(method.MethodName, stMethodName, StringComparison.OrdinalIgnoreCase))
				{
					return method;
				}
			}
			return null;
		}

		private static bool IsInput(IVisualElementInputVariable var)
		{
			return var.VariableType == Operator.VarInput || var.VariableType == Operator.VarInputConst;
		}
	}
}
