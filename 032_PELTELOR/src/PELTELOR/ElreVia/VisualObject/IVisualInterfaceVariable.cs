using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>A variable of a visualisation's interface: name and type (upper case), its kind and place.</summary>
	public interface IVisualInterfaceVariable
	{
		string Name { get; }

		string Type { get; }

		/// <summary>The variable is handed over as a reference.</summary>
		bool Reference { get; }

		Operator VariableType { get; }

		long SourcePosition { get; }

		IExpression InitialValue { get; }
	}

	public interface IVisualInterfaceVariable1 : IVisualInterfaceVariable
	{
		/// <summary>The name as it is written.</summary>
		string OrgName { get; }
	}

	public interface IVisualInterfaceVariable2 : IVisualInterfaceVariable1
	{
		Dictionary<string, string> Attributes { get; }
	}

	public interface IVisualInterfaceVariable3 : IVisualInterfaceVariable2
	{
		string Comment { get; }
	}

	public interface IVisualInterfaceVariable4 : IVisualInterfaceVariable3
	{
		/// <summary>The type as it is written.</summary>
		string TypeOrgSpelling { get; }
	}
}
