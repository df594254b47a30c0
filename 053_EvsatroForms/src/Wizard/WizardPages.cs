namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// Class responsible to handle the Pages that appears on the screen
    /// </summary>
    public enum WizardPages
    {
        /// <summary>
        /// CommonTask page;
        /// </summary>
        CommonTask,

        /// <summary>
        /// FreeTask page;
        /// </summary>
        FreeTask,

        /// <summary>
        /// InterruptTaskProgram page;
        /// </summary>
        InterruptTaskProgram,

        /// <summary>
        /// NewProject page;
        /// </summary>
        NewProject,

        /// <summary>
        /// ProfileCofiguration page;
        /// </summary>
        ProfileConfiguration,

        /// <summary>
        /// Redundancy page;
        /// </summary>
        RedundancyConfiguration,

        /// <summary>
        /// Control of IO configuration page.
        /// </summary>
        IOConfigurationControl
    }
}
