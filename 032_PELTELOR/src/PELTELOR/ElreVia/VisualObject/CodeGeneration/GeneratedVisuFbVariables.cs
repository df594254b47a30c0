namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The names code generation gives the variables it declares in a visualisation's function
	/// block (made unique against the visualisation's own variables), for the generated code that
	/// uses them.
	/// </summary>
	internal class GeneratedVisuFbVariables
	{
		public string ClientDataVar { get; set; }

		public string BackgroundClientIndexVar { get; set; }

		public string LastFoundVersionVar { get; set; }

		public string InitializationVar { get; set; }

		public string ParentVisuVar { get; set; }

		public string NamespaceVar { get; set; }

		/// <summary>The array of the frames' maximal child counts; only its name is reserved.</summary>
		public string FramesCountArrayVar { get; set; }

		public string InterfaceVar_IVisualElement { get; set; }

		public string InterfaceVar_IVisualization { get; set; }

		/// <summary>Declared for a dialog only, else null.</summary>
		public string InterfaceVar_IVisualizationDialog { get; set; }

		public string VisuFlagsInternal { get; set; }

		public string FrameVisuIndex { get; set; }

		/// <summary>The array of the static shapes, or null where there is none.</summary>
		public string ShapeArrayVar { get; set; }

		/// <summary>The number of static shapes, as text.</summary>
		public string ShapeArrayVarSize { get; set; }
	}
}
