/*
 * Exposes compiler-version checks as static properties; each read asks the environment's compiler
 * version manager again instead of caching the answer.
 */
namespace PELTELOR.ElreVia.VisualEditor {

	public static class CompilerVersions {

		/// <summary>
		/// Negates the greater-or-equal test, so it is true only for versions below 3.4.0.0.
		/// </summary>
		public static bool LT_V34 => 
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 4, 0, 0);

		public static bool GE_V35_6 => 
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 6, 0); 

		public static bool GE_V35_9 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 9, 0);

		public static bool GE_V35_10 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 10, 0);

		public static bool GE_V35_12 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 12, 0);
	}

}
