namespace PELTELOR.ElreVia.VisualObject.Hotkeys.Obsolete
{
	/// <summary>
	/// Written from its caller (the visualisation manager's default hotkeys block): a variable to
	/// declare, by its name and type.
	/// </summary>
	internal class VariableNameTypeTuple
	{
		internal VariableNameTypeTuple(string stName, string stType)
		{
			Name = stName;
			Type = stType;
		}

		internal string Name { get; }

		internal string Type { get; }
	}
}
