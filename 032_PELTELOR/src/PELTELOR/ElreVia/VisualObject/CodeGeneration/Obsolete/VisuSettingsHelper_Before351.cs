/*
 * Stores bool, DINT and string visu settings in three separate hashtables keyed by setting name.
 * Adding a key again replaces its entry, and each enumeration converts the table lazily into typed
 * pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
    /// <summary>
    /// Implementation for before version 3.5.1
    /// </summary>
    internal class VisuSettingsHelper_Before351 : VisuSettingsHelper
    {
        /// <summary>
        /// Each table is written only by its matching DoAdd method, so it holds only string keys
        /// and StringEntry values.
        /// </summary>
        private Hashtable _htBoolSettings = new Hashtable();
        private Hashtable _htStringSettings = new Hashtable();
        private Hashtable _htDintSettings = new Hashtable();

        protected override IEnumerable<KeyValuePair<string, StringEntry>> BoolSettingsEnumeration
        {
            get { return HashtableToEnum(_htBoolSettings); }
        }

        protected override IEnumerable<KeyValuePair<string, StringEntry>> DintSettingsEnumeration
        {
            get { return HashtableToEnum(_htDintSettings); }
        }

        protected override IEnumerable<KeyValuePair<string, StringEntry>> StringSettingsEnumeration
        {
            get { return HashtableToEnum(_htStringSettings); }
        }

        /// <summary>
        /// Indexer assignment overwrites an existing entry with the same key instead of throwing.
        /// </summary>
        protected override void DoAddBoolSetting(string key, StringEntry entry)
        {
            _htBoolSettings[key] = entry;
        }

        protected override void DoAddDintSetting(string key, StringEntry entry)
        {
            _htDintSettings[key] = entry;
        }

        protected override void DoAddStringSetting(string key, StringEntry entry)
        {
            _htStringSettings[key] = entry;
        }

        /// <summary>
        /// The sequence is produced lazily and follows hashtable order. Its casts require string
        /// keys and StringEntry values, so it throws InvalidCastException for a table with other
        /// contents.
        /// </summary>
        protected IEnumerable<KeyValuePair<string, StringEntry>> HashtableToEnum(Hashtable ht)
        {
            foreach (DictionaryEntry de in ht)
            {
                yield return new KeyValuePair<string, StringEntry>((string)de.Key, (StringEntry)de.Value);
            }
        }
    }
}
