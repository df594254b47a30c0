using PELTELOR.ElreVia.ConvertedIECCode;


namespace PELTELOR.ElreVia.VisuElementImplementationExtensions
{
	/// <summary>
	/// Gates behaviour on the compiler version; each property checks for at least the named version
	/// on every read.
	/// </summary>
	internal static class CompilerVersions
	{
		internal static bool GE_V341
		{
			get { return APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 4, 1, 0); }
		}

		internal static bool GE_V35_8
		{
			get { return APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 5, 8, 0); }
		}
	}
}
