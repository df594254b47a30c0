namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The older attributes of an element's type nodes, one flag each; a node carries one where its
	/// attributes hold the name the callers give beside the flag (Utilities.NodeHasOldAttribute).
	/// </summary>
	internal static class CommonAttributes
	{
		public const long AllocateText = 1L << 0;
		public const long ComplexInitProvider = 1L << 1;
		public const long ComplexElementInitProvider = ComplexInitProvider;
		public const long MultipleUsage = 1L << 2;
		public const long VisuBlobInit = 1L << 3;
		public const long OmitAssign = 1L << 4;
		public const long RequiresValue = 1L << 5;
		public const long PossibleRequiredValue = 1L << 6;
		public const long PossibleOnlyVarAccess = 1L << 7;
		public const long UseOnlyVarAccess = 1L << 8;
		public const long UseInitValue = 1L << 9;
		public const long AttachedInstanceVariable = 1L << 10;
		public const long ConfigurationDefault = 1L << 11;
		public const long ConfigurationType = 1L << 12;
		public const long EditorType = 1L << 13;
		public const long ExactType = 1L << 14;
		public const long AddressAssign = 1L << 15;
		public const long SizeAssignDest = 1L << 16;
		public const long SizeAssignSource = 1L << 17;
		public const long TypeAssignDest = 1L << 18;
		public const long TypeAssignSource = 1L << 19;
		/// <summary>The node whose value turns an element's standard input handling on ("TriggerStandardInput"); the
		/// flag is chosen here, next after the others (no file gives it).</summary>
		public const long GenerateEventsSignature = 1L << 20;
	}
}
