using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	// Written from its caller, the visual object, which leaves the variables declared at an address out
	// of a dialog's parameter type by comparing their declaration kind with VarType.VARIABLE_AT.
	public partial class VarInfo
	{
		/// <summary>The declaration kinds (vartype) a variable's declaration is compared with, by their names.</summary>
		public static class VarType
		{
			/// <summary>A variable declared at an address (AT).</summary>
			public const Operator VARIABLE_AT = Operator.VarAt;
		}
	}
}
