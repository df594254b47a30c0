using System.Diagnostics;

namespace PELTELOR.ElreVia.VisuGenerated
{
    /// <summary>Checks that only a prerelease build makes; in a release build an assertion goes to the debugger only.</summary>
    internal static class PrereleaseChecks
    {
#if DEBUG
        internal const bool IsPrerelease = true;
#else
        internal const bool IsPrerelease = false;
#endif

        internal static void Assert(bool bCondition, string stMessage)
        {
            Debug.Assert(bCondition, stMessage);
        }
    }
}
