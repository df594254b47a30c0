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
	}
}
