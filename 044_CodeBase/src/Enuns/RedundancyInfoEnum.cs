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
        RedundancyBoth
    }
}
