namespace Evsatro.DiagramEditor.Wizard
{
    using CodeBase.Enuns;

    /// <summary>
    /// Service for providing information about redundancy to anybody who needs it.
    /// </summary>
    public interface ITargetWizardRedundancyInfo
    {
        /// <summary>
        /// Gets a value indicating whether the target was configured to be redundant.
        /// </summary>
        bool IsRedundant { get; }

        /// <summary>
        /// Gets information about redundant engineering: is the PLC only redundant or only the complete IO is redundant or both.
        /// </summary>
        RedundancyInfoEnum RedundancyInfo { get; }
    }
}
