using System;

namespace CodeBase.Customization
{
    /// <summary>
    /// A language offered for a task or POU, possibly only in redundant projects.
    /// </summary>
    public class IncludedLanguage
    {
        private Serializable.OemIncludedLanguage _includedLanguage;

        internal IncludedLanguage(Serializable.OemIncludedLanguage includedLanguage)
        {
            _includedLanguage = includedLanguage;
        }

        public bool OnlyRedundantProject
        {
            get { return _includedLanguage.OnlyRedundantProject; }
        }

        public Guid Value
        {
            get { return new Guid(_includedLanguage.Value); }
        }
    }
}
