using System;
using System.Collections.Generic;

namespace TargetWizard.TargetPages.PageService
{
    /// <summary>
    /// Values kept per page id.
    /// </summary>
    public interface IWizardPageValueStore<TValue>
    {
        event EventHandler<WizardPageValueEventArgs> Changed;

        IList<TValue> Retrieve(string pageId);

        void Store(string pageId, IEnumerable<TValue> values);
    }
}
