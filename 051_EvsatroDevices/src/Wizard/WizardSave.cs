namespace Evsatro.Devices.Wizard
{
    /// <summary>
    /// This is an internal class that is used by the Create Entire System Wizard
    /// and the selection of devices.
    /// </summary>
    public class WizardSave
    {
        /// <summary>
        /// One shared instance for the session, so options survive after the wizard pages are gone.
        /// </summary>
        public static WizardSave Instance { get; } = new WizardSave();
        /// <summary>
        /// There are a couple of commands that need to remember the options
        /// during a session. This object is provided for that purpose.
        /// </summary>
        public WizardOptions SavedOptions
        {
            get
            {
                // Inside the wizard, reads can be repeated. Outside it, the first read hands the
                // options over and clears them, so a second read returns null.
                if (AP.BehavioralHooks.IsWizard)
                {
                    return SavedOptionsInstance;
                }
                // If we are not in the context of the wizard, it means the user had issued the wizard, then added the command manually.
                // Do not keep the reference since it causes problems.
                var instance = SavedOptionsInstance;
                SavedOptionsInstance = null;
                return instance;
            }
            set
            {
                // When wizard is closed, this object will be used in the
                // RtsProjectOptions Constructor.
                SavedOptionsInstance = value;
            }
        }

        /// <summary>
        /// While the wizard is running, too much chaos has to wait.
        /// Creating a new object to hold options is the die-hard
        /// way to protect options from the chaos.
        /// </summary>
        public WizardOptions SavedOptionsInstance { get; set; }
    }
}
