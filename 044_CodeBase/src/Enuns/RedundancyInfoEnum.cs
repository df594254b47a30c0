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
        // The wizard XML's redundancy types (Nexto/Redundancy/@Type) name the same states as above.
        NotRedundant = NoRedundancy,
        ClusterRedundant = ClusterRedundancy,
        CpuRedundant = NxosRedundancy,
        // The members below had no number anywhere; theirs were chosen (the next free ones).
        Unknown = RedundancyBoth + 1,
        LonelyPrimary,
        RedundantSecondary,
        // Named by 051's project update (ProjectUpdate.2.cs); numbers chosen (the next free ones).
        NextoCpu,
        RedundantCpu,
        // A controller in cluster redundancy, as the bill of materials and the project update read
        // it (isClusterRedundant: redInfo == Redundant).
        Redundant = ClusterRedundancy,
        // 048's ResetToDefaultsCommand keeps the cluster-redundancy enable parameter on for a project
        // in cluster redundancy (its older copy names the same state RedundancyConfigured).
        RedundancySlave = ClusterRedundancy,
        // 048's simulation switch replaces a CPU-redundant project's programs by whole texts under this name (the
        // texts the wizard gives them under CPU redundancy).
        SmartRedundancy = NxosRedundancy,
        // The redundancies whose main program the simulation switch edits line by line: the redundancy helper
        // reports neither (no file tells which controllers run them); numbers chosen (the next free ones).
        V2Redundancy = RedundantCpu + 1,
        V3Redundancy
    }
}
