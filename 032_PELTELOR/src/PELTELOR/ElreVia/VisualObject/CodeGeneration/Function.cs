using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// A function code generation writes (the visualisation manager's globally called functions).
	/// Written from its callers in VisualManagerObject.3/.4/.5.
	/// </summary>
	internal class Function : GeneralPOU
	{
		internal Function(string stName, ICompiledType returnType)
			: base(stName)
		{
			ReturnType = returnType;
		}

		public ICompiledType ReturnType { get; }

		protected override string Header
		{
			get { return ReturnType == null ? "FUNCTION " + Name : "FUNCTION " + Name + " : " + ReturnType; }
		}
	}
}
