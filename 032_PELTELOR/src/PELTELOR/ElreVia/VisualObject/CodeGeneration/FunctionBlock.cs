using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// A function block code generation writes, with the block it extends and its methods (found
	/// by name regardless of case, as IEC names are).
	/// </summary>
	internal class FunctionBlock : GeneralPOU
	{
		private readonly List<Method> _methods = new List<Method>();

		internal FunctionBlock(string stName)
			: base(stName)
		{
		}

		/// <summary>The block this one extends, or null.</summary>
		public IExpression BaseExpression { get; set; }

		public IEnumerable<Method> Methods
		{
			get { return _methods; }
		}

		public void AddMethod(Method method)
		{
			if (method == null)
				throw new ArgumentNullException("method");
			_methods.Add(method);
		}

		/// <summary>The method of that name, or null.</summary>
		public Method GetMethod(string stName)
		{
			return _methods.Find(m => string.Equals(m.Name, stName, StringComparison.OrdinalIgnoreCase));
		}

		public void RemoveMethod(string stName)
		{
			_methods.RemoveAll(m => string.Equals(m.Name, stName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>Removes the methods that got no implementation.</summary>
		public void RemoveUnusedMethods()
		{
			_methods.RemoveAll(m => m.Implementation == null);
		}

		protected override string Header
		{
			get { return BaseExpression != null ? "FUNCTION_BLOCK " + Name + " EXTENDS " + BaseExpression : "FUNCTION_BLOCK " + Name; }
		}
	}
}
