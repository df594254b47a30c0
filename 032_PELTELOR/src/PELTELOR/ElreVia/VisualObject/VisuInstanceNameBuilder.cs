using System;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The names under which a visualization's instance is reached in the generated code.
	/// </summary>
	internal static class VisuInstanceNameBuilder
	{
		/// <summary>
		/// The full path of the instance the common registration (VisuRegistrationCodeGeneration, from
		/// compiler 3.4 on) declares for the visualization: its function block instance in the
		/// registration GVL, and in it the visualization's instance (VisuRegistrationObject.InstanceName).
		/// The registration stands alike in each application, so the path is the same for every
		/// project and application.
		/// </summary>
		public static string BuildInstanceNameWithPrefix(int nProjectHandle, Guid gdApplication, string stVisu)
		{
			if (stVisu == null)
				throw new ArgumentNullException("stVisu");
			return "__VisuInitInstantiation_Instance.__VisuInstance_" + Common.GetVisuTypename(stVisu).Replace('.', '_');
		}

		/// <summary>
		/// The instance of the visualization an input action's code names (the same path for every project and
		/// application, see BuildInstanceNameWithPrefix).
		/// </summary>
		public static string BuildInstanceName(PELTELOR.ElreVia.VisualElem.IInputCodeGenerationData data, string stVisu)
		{
			return BuildInstanceNameWithPrefix(0, Guid.Empty, stVisu);
		}
	}
}
