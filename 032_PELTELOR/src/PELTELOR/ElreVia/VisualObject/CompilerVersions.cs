namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The compiler version of the primary project, as code generation asks for it. Each property
	/// queries the manager on every read, so results follow any change of project compiler version.
	/// </summary>
	internal static class CompilerVersions
	{
		public static bool LT_V32 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 2, 0, 0);

		public static bool LT_V33 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 0, 0);

		public static bool GE_V33_1_0 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 1, 0);

		public static bool GE_V34_4 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 4, 4, 0);

		public static bool GE_V35_1 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 1, 0);
	}
}
