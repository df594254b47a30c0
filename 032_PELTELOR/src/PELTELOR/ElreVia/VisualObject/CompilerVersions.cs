/*
 * Turns the primary project's compiler version into yes/no answers for fixed thresholds, each a
 * one-line call to CompilerVersionGreaterEq with the threshold's four parts. Properties named GE_
 * return the call's result, and properties named LT_ return its negation. So a GE_ and an LT_
 * property with the same four numbers, such as GE_V33 and LT_V33, are always opposites. Nothing is
 * cached, so the class holds no state; V35_1 alone is a fixed value that does not depend on the
 * project.
 */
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

		public static bool GE_V31_3_2 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 1, 3, 2);

		public static bool GE_V32 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 2, 0, 0);

		public static bool GE_V32_0_4 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 2, 0, 4);

		public static bool GE_V32_1_1 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 2, 1, 1);

		public static bool GE_V33 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 0, 0);

		public static bool LT_V33_0_10 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 0, 10);

		public static bool GE_V33_0_20 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 0, 20);

		public static bool GE_V33_1_10 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 1, 10);

		public static bool GE_V33_1_20 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 1, 20);

		public static bool GE_V33_2_0 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 2, 0);

		/// <summary>
		/// Exact opposite of GE_V33_2_0, which makes the call with the same arguments.
		/// </summary>
		public static bool LT_V33_2_0 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 2, 0);

		public static bool GE_V34 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 4, 0, 0);

		public static bool LT_V34 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 4, 0, 0);

		public static bool GE_V341 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 4, 1, 0);

		public static bool GE_V34_2 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 4, 2, 0);

		public static bool GE_V34_3 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 4, 3, 0);

		public static bool GE_V34_5 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 4, 5, 0);

		public static bool GE_V35 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 0, 0);

		public static bool LT_V35 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 0, 0);

		public static bool LT_V35_1 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 1, 0);

		public static bool LT_V35_1_20 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 1, 20);

		public static bool GE_V35_2 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 2, 0);

		public static bool GE_V35_3 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 3, 0);

		public static bool GE_V35_3_40 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 3, 40);

		/// <summary>
		/// The fourth part is passed as a plain number, so 120 here and 40 in GE_V35_3_40 are two
		/// separate thresholds on the same 3.5.3 line.
		/// </summary>
		public static bool GE_V35_3_120 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 3, 120);

		public static bool GE_V35_4 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 4, 0);

		public static bool GE_V35_5 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 5, 0);

		public static bool GE_V35_5_20 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 5, 20);

		public static bool GE_V35_6 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 6, 0);

		public static bool GE_V35_6_20 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 6, 20);

		public static bool GE_V35_6_40 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 6, 40);

		public static bool GE_V35_6_52 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 6, 52);

		public static bool GE_V35_7 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 7, 0);

		public static bool LT_V35_7 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 7, 0);

		public static bool GE_V35_7_10 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 7, 10);

		public static bool GE_V35_7_20 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 7, 20);

		public static bool GE_V35_8 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 8, 0);

		public static bool LT_V35_8 =>
			!APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 8, 0);

		public static bool GE_V35_8_30 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 8, 30);

		public static bool GE_V35_9 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 9, 0);

		public static bool GE_V35_9_30 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 9, 30);

		public static bool GE_V35_10 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 10, 0);

		public static bool GE_V35_10_10 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 10, 10);

		public static bool GE_V35_10_20 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 10, 20);

		public static bool GE_V35_11 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 11, 0);

		public static bool GE_V35_11_10 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 11, 10);

		public static bool GE_V35_11_40 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 11, 40);

		public static bool GE_V35_12 =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 12, 0);

		/// <summary>The 3.3.1.40 behaviour (masked library paths) is active from that compiler version on.</summary>
		public static bool V33_1_40_ACTIVE =>
			APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 1, 40);

		/// <summary>The compiler version 3.5.1.0, from which the static element optimization and the profile break apply.</summary>
		public static readonly System.Version V35_1 = new System.Version(3, 5, 1, 0);
	}
}
