/*
 * Wraps an excluded-language entry, exposing its redundant-project flag and parsing its stored
 * text into a Guid on every read.
 */
using System;

namespace CodeBase.Customization
{
    public class ExcludedLanguage
    {
        private Serializable.OemExcludedLanguage _excludedLanguage;

        internal ExcludedLanguage(Serializable.OemExcludedLanguage excludedLanguage)
        {
            _excludedLanguage = excludedLanguage;
        }

        public bool OnlyRedundantProject
        {
            get { return _excludedLanguage.OnlyRedundantProject; }
        }

        public Guid Value
        {
            get { return new Guid(_excludedLanguage.Value); }
        }
    }
}
