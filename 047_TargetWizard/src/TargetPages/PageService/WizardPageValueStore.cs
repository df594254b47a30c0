/*
 * Keeps a list of values for each wizard page id. It raises Changed with the page id whenever that
 * page's stored values are replaced or removed.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Diagnostics;
using NetExtensions;

namespace TargetWizard.TargetPages.PageService
{
    internal class WizardPageValueStore<TValue>
        : IWizardPageValueStore<TValue>
    {
        private readonly Dictionary<string, IList<TValue>> valuesByPage;

        public WizardPageValueStore()
        {
            valuesByPage = new();
        }

        public event EventHandler<WizardPageValueEventArgs> Changed;

        public IList<TValue> Retrieve(string pageId)
        {
            // An unknown page id gets an empty array instead of a missing entry; a null pageId
            // makes the dictionary throw ArgumentNullException.
            return valuesByPage.TryGetValue(pageId, out var errors) ? errors : Array.Empty<TValue>();
        }

        public void Store(string pageId, IEnumerable<TValue> values)
        {
            Guard.IsNotNull(pageId, nameof(pageId));

            var changed = false;
            // A null sequence counts as empty, so storing it clears the page.
            var newValues = values?.ToReadOnlyCollection() ?? (IList<TValue>)Array.Empty<TValue>();

            if (newValues.Count == 0)
            {
                // Clearing a page that had nothing stored raises no event.
                changed = valuesByPage.Remove(pageId);
            }
            else
            {
                valuesByPage[pageId] = newValues;
                // Any non-empty store raises Changed, even when the new values equal the old ones.
                changed = true;
            }

            if (changed)
            {
                Changed?.Invoke(this, new WizardPageValueEventArgs(pageId));
            }
        }
    }
}
