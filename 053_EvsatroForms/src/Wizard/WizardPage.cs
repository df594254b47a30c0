namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// Enum of the pages in the new project Wizard 
    /// </summary>
    public enum WizardPage
    {
        /// <summary>
        /// Each member has an explicit number, so reordering them keeps the values.
        /// </summary>
        CommonTask          = 0,
        FreeTask            = 1,
        InterruptTaskProgram  = 2,
        NewProject          = 3,
        ProfileConfiguration = 4,
        RedundancyConfiguration = 5,
        IOConfigurationControl = 6
    }
}
