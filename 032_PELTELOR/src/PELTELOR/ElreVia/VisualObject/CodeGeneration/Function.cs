using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// A function code generation writes (the visualisation manager's globally called functions).
	/// Written from its callers in VisualManagerObject's OnlineChangeWithFullInitHelp.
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
