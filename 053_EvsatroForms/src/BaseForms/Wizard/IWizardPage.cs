namespace Evsatro.Forms.BaseForms.Wizard
{
    /// <summary>
    /// All wizard pages must implement this interface, because the wizard needs to know
    /// if the current page contains errors or not.
    /// </summary>
    public interface IWizardPage
    {
        /// <summary>
        /// Check if the page is hidden by user (customer) and has to be included in page navigation list
        /// </summary>
        /// <value><c>true</c> if [is hidden page]; otherwise, <c>false</c>.</value>
        bool IsHiddenPage { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value><c>true</c> if this instance has errors; otherwise, <c>false</c>.</value>
        bool HasError { get; }

        /// <summary>
        /// Gets a value indicating whether page is empty or not.
        /// </summary>
        /// <value><c>true</c> if this instance is empty page; otherwise, <c>false</c>.</value>
        bool IsPageEmpty { get; }

        /// <summary>
        /// Updates the control state based on current modifications
        /// </summary>
        /// <param name="profileName">Profile name of the current target</param>
        /// <param name="isClusterRedundantEnabled">If true, Cluster Redundant capabilities has been enabled inside the target</param>
        /// <param name="isCpuRedundancyEnabled">If true, Cpu Redundancy capabilities has been enabled inside the target</param>
        void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled);
    }
}
