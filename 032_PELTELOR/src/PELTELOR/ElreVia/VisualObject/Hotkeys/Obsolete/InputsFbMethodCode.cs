using System.Collections.Generic;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys.Obsolete
{
	/// <summary>A method of an InputsFbUtil block: its declarations (inputs, and its own variables) and its code lines.</summary>
	internal class InputsFbMethodCode
	{
		private readonly List<string> _code = new List<string>();

		internal InputsFbMethodCode(string stName)
		{
			Name = stName;
		}

		internal string Name { get; }

		/// <summary>The method's declarations: VAR_INPUT for its parameters, VAR for its own variables.</summary>
		internal DeclarationHelper Declaration { get; } = new DeclarationHelper("VAR");

		internal IEnumerable<string> Code
		{
			get { return _code; }
		}

		/// <summary>Adds the code at the position (-1: after the code there).</summary>
		internal void AddMethodCode(int nPosition, string stCode)
		{
			if (nPosition < 0 || nPosition > _code.Count)
				_code.Add(stCode);
			else
				_code.Insert(nPosition, stCode);
		}
	}
}
