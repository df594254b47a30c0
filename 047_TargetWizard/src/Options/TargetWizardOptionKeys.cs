/*
 * Names under which the wizard options are kept in option storage.
 */
namespace TargetWizard.Options
{
    internal static class TargetWizardOptionKeys
    {
        public const string TargetWizardOptionsSubKey = "{A3A6C6C9-9B2B-4E86-9C4A-6D2A2D0D0C8D}";
        public const string CreateDirectoryForProjectNameKey = "CreateDirectoryForProject";
    }
}
