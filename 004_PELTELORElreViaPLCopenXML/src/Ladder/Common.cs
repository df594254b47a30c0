namespace PELTELOR.ElreVia.PLCopenXML.Ladder
{
    /// <summary>
    /// What the LD import and export share: the local ids kept for the power rails and the name of
    /// the addData entry that carries a branch id.
    /// </summary>
    internal static class Common
    {
        /// <summary>The left power rail's local id; an LD body is read from the rail with this id.</summary>
        internal const ulong ReservedIdLeftPowerRail = 0;

        /// <summary>The right power rail's local id; it is never handed out to another element.</summary>
        internal const ulong ReservedIdRightPowerRail = int.MaxValue;

        internal const string DataNameBranchId = "http://www.3s-software.com/plcopenxml/branchid";
    }
}
