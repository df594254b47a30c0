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

		private readonly List<IExpression> _interfaces = new List<IExpression>();

		/// <summary>Whether the linker keeps the block even where nothing calls it.</summary>
		public bool IgnoreLinkAlways { get; set; }

		/// <summary>An interface the block implements.</summary>
		public void AddInterface(IExpression itf)
		{
			_interfaces.Add(itf);
		}

		/// <summary>A variable of the block kept across its calls (VAR_STAT).</summary>
		public void DeclareStaticVariable(VarInfo vi)
		{
			vi.vartype = Operator.VarStaticLocal;
			DeclareVariable(vi);
		}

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

		/// <summary>Adds the block and, below it, its methods to the language model.</summary>
		public override void AddToLanguageModel(ILanguageModelBuilder3 builder, ILanguageModel languageModel, bool bOmitUpToDateCheck)
		{
			base.AddToLanguageModel(builder, languageModel, bOmitUpToDateCheck);
			foreach (Method method in _methods)
				method.AddToLanguageModel(builder, languageModel, LanguageModelGuid);
		}

		/// <summary>Removes the methods that got no implementation.</summary>
		public void RemoveUnusedMethods()
		{
			_methods.RemoveAll(m => m.Implementation == null);
		}

		protected override string Header
		{
			get
			{
				string stHeader = BaseExpression != null ? "FUNCTION_BLOCK " + Name + " EXTENDS " + BaseExpression : "FUNCTION_BLOCK " + Name;
				return _interfaces.Count > 0 ? stHeader + " IMPLEMENTS " + string.Join(", ", _interfaces) : stHeader;
			}
		}
	}
}
