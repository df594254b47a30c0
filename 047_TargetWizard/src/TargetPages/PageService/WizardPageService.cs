/*
 * Gives wizard pages a shared error store of strings keyed by page id. The parameterless
 * constructor gets the store from the factory in AP.Deps.
 */
using CommunityToolkit.Diagnostics;

namespace TargetWizard.TargetPages.PageService
{
    internal class WizardPageService
        : IWizardPageService
    {
        #region Constructors

        public WizardPageService()
            : this(AP.Deps.WizardPageValueStoreFactory.Create<string>())
        {
        }

        public WizardPageService(IWizardPageValueStore<string> errors)
        {
            Guard.IsNotNull(errors, nameof(errors));

            Errors = errors;
        }

        #endregion

        #region Properties

        public IWizardPageValueStore<string> Errors { get; }

        #endregion
    }
}
