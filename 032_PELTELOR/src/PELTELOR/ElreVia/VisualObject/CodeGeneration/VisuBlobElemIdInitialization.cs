using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The element ids of a visualisation's elements (or of a nested element's children), in
	/// element order, as one constant array the generated code hands the runtime.
	/// </summary>
	internal class VisuBlobElemIdInitialization : VisuBlobElemIdInitialization_Base
	{
		private readonly LanguageModelHelper _lmHelp;
		private readonly string _stVarName;
		private readonly List<IExpression> _ids = new List<IExpression>();

		internal VisuBlobElemIdInitialization(LanguageModelHelper lmHelp, string stVarName)
		{
			_lmHelp = lmHelp;
			_stVarName = stVarName;
		}

		internal void AddElemId(int id)
		{
			_ids.Add(_lmHelp.Builder.CreateLiteralExpression(null, (long)id));
		}

		/// <summary>The constant array of the ids added; with none, one entry 0.</summary>
		internal VarInfo GetVariableDeclaration()
		{
			List<IExpression> inits = _ids.Count > 0 ? _ids : new List<IExpression> { _lmHelp.Value_0_Literal };
			VarInfo vi = VarInfo.Create(_stVarName, string.Format("ARRAY[0..{0}] OF DINT", inits.Count - 1));
			vi.AddAttribute(CompileAttributes.ATTRIBUTE_BLOBINITCONST);
			vi.vartype = Operator.varConst;
			vi.InitValueExpr = _lmHelp.Builder.CreateArrayInitialisation(null, inits);
			return vi;
		}
	}
}
