/*
 * Reads and writes the wizard's create-directory-for-project flag, stored in its own subkey of the
 * user option root.
 */
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Options;
using static TargetWizard.Options.TargetWizardOptionKeys;

namespace TargetWizard.Options
{
    [TypeGuid("{A9D1B0C2-4B78-4B2B-8B60-2E4DAD3E3C13}")]
    internal sealed class TargetWizardOptions : ITargetWizardOptions
    {
        private readonly IOptionStorage optionStorage;

        public TargetWizardOptions()
            : this(AP.Deps.OptionStorage)
        {
        }

        public TargetWizardOptions(IOptionStorage optionStorage)
        {
            Guard.IsNotNull(optionStorage);
            this.optionStorage = optionStorage;
        }

        /// <summary>
        /// Reads false whenever the subkey is missing, or the value is absent or not stored as a
        /// bool, so a first run with no saved options gives false.
        /// </summary>
        public bool CreateDirectoryForProject
        {
            get
            {
                var system = optionStorage.GetRootKey(OptionRoot.User);
                if (!system.HasSubKey(TargetWizardOptionsSubKey))
                {
                    return false;
                }

                var userOptions = system.OpenSubKey(TargetWizardOptionsSubKey);
                var isDefined = userOptions.HasValue(CreateDirectoryForProjectNameKey, typeof(bool));
                // The && short-circuits, so the cast runs only after HasValue has confirmed a bool
                // value.
                return isDefined && (bool)userOptions[CreateDirectoryForProjectNameKey];
            }
        }

        public void SetCreateDirectoryForProject(bool value)
        {
            var system = optionStorage.GetRootKey(OptionRoot.User);
            var hasSubKey = system.HasSubKey(TargetWizardOptionsSubKey);

            // The subkey is created on the first write, which is why the getter must handle its
            // absence before then.
            var userOptions = hasSubKey
                ? system.OpenSubKey(TargetWizardOptionsSubKey)
                : system.CreateSubKey(TargetWizardOptionsSubKey);

            userOptions[CreateDirectoryForProjectNameKey] = value;
        }
    }
}
