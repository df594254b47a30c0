using System;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// What an online variable reference is made from: its expression and the application it is watched in.
	/// Written from its caller (026's TypeNodeCollectorComplete): no file held it.
	/// </summary>
	public sealed class OnlineVarRefCreateArguments
	{
		public OnlineVarRefCreateArguments(string stExpression, Guid gdApplication, IVisualisationIEC optVisualisation)
		{
			Expression = stExpression;
			ApplicationGuid = gdApplication;
			Visualisation = optVisualisation;
		}

		public string Expression { get; }

		public Guid ApplicationGuid { get; }

		/// <summary>The visualisation whose interface the expression may name; null where it names none.</summary>
		public IVisualisationIEC Visualisation { get; }

		public override string ToString()
		{
			return Expression;
		}
	}
}
