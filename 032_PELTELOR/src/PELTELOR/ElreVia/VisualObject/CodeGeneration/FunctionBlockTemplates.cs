namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>The function blocks code generation starts from, and the names they declare.</summary>
	internal static class FunctionBlockTemplates
	{
		/// <summary>The inputs block: its methods handle an event for the element whose number they are given.</summary>
		internal static class InputHandlingTemplate
		{
			/// <summary>The methods' parameter holding the number of the element the event is for.</summary>
			internal const string ElemNrVar = "iElemNr";
		}
	}
}
