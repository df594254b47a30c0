using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>A method of a generated function block.</summary>
	internal class Method : GeneralPOU
	{
		internal Method(string stName, string stReturnType)
			: base(stName)
		{
			ReturnType = stReturnType;
		}

		public string ReturnType { get; }

		/// <summary>The method's inputs, in their order.</summary>
		public IEnumerable<VarInfo> InputVariables
		{
			get
			{
				foreach (VarInfo vi in Variables)
				{
					if (vi.vartype == PELTELOR.ElreVia.Core.LanguageModel.Operator.VarInput)
						yield return vi;
				}
			}
		}

		protected override string Header
		{
			get { return string.IsNullOrEmpty(ReturnType) ? "METHOD " + Name : "METHOD " + Name + " : " + ReturnType; }
		}

		/// <summary>The visualisation block's method that tells whether an element of a group draws without antialiasing.</summary>
		internal static class DefineIsAntialiasingInactiveMethod
		{
			/// <summary>The method's name, which is also its result variable.</summary>
			internal const string IsAntialiasingInactive = "IsAntialiasingInactive";
		}
	}
}
