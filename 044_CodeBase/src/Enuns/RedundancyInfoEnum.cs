namespace CodeBase.Enuns
{
    /// <summary>What redundancy a project, controller or device takes part in.</summary>
    public enum RedundancyInfoEnum
    {
        None,
        NoRedundancy,
        ClusterRedundancy,
        NxosRedundancy,
        Both,
        Master,
        PrimaryDevice,
        PrimaryCpu,
        SecondaryCpu,
        RedundancyBackup,
        RedundancyBoth,
        // Named by 051's project update (ProjectUpdate.2.cs); number chosen (the next free one).
        NextoCpu,
        // Named by 051's project update (ProjectUpdate.2.cs); number chosen (the next free one).
        RedundantCpu
    }
}
