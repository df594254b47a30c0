namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>Names of variables the generated visualisation block declares for its elements.</summary>
	internal static class VisuFbVariables
	{
		/// <summary>The mouse-down handling table of a group, named after the group's instance name (the top-level one is HandleMousedownInfoToplevel).</summary>
		internal static string HandleMouseDownNestedVariable(string stGroupInstanceName)
		{
			return "HandleMousedownInfo_" + stGroupInstanceName;
		}
	}
}
