using System;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The version of the active visualisation profile, as code generation asks for it. Without an
	/// active profile, or one that tells no version, no version flag is set.
	/// </summary>
	internal static class VisualizationProfileVersions
	{
		private static Version ActiveVersion
		{
			get
			{
				IVisualizationProfile3 profile = APEnvironment.VisualizationProfileMgr.ActiveProfile as IVisualizationProfile3;
				return profile != null ? profile.Version : null;
			}
		}

		/// <summary>The active profile's version as one number (major, minor, build, revision, 16 bits each); -1 for none.</summary>
		public static long VersionId
		{
			get
			{
				Version v = ActiveVersion;
				if (v == null)
					return -1;
				return ((long)v.Major << 48) | ((long)v.Minor << 32) | ((long)Math.Max(v.Build, 0) << 16) | (long)Math.Max(v.Revision, 0);
			}
		}

		private static bool GreaterEq(int nMajor, int nMinor, int nBuild, int nRevision)
		{
			Version v = ActiveVersion;
			return v != null && v >= new Version(nMajor, nMinor, nBuild, nRevision);
		}

		public static bool GE_V35_10 => GreaterEq(3, 5, 10, 0);

		/// <summary>A profile older than 3.5.10; false without a profile that tells its version.</summary>
		public static bool LT_V35_10 => ActiveVersion != null && !GE_V35_10;

		public static bool GE_V35_12 => GreaterEq(3, 5, 12, 0);

		public static bool GE_V35_6 => GreaterEq(3, 5, 6, 0);

		public static bool GE_V35_8 => GreaterEq(3, 5, 8, 0);

		public static bool GE_V35_9 => GreaterEq(3, 5, 9, 0);

		public static bool GE_V35_9_30 => GreaterEq(3, 5, 9, 30);

		public static bool GE_V35_11 => GreaterEq(3, 5, 11, 0);
	}
}
