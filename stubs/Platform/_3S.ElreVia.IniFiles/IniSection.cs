// Stand-in for the host platform: a section of the host's INI file model. Keys are kept trimmed
// and in lower case, so callers compare them with lower-case names.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.IniFiles
{
    public class IniSection
    {
        private readonly List<IniSectionEntry> _entries = new List<IniSectionEntry>();

        public string Name { get; private set; }

        public void SetSectionName(string stName)
        {
            Name = stName.Trim();
        }

        public void AddSectionEntry(string stKey, string stValue)
        {
            _entries.Add(new IniSectionEntry(stKey, stValue));
        }

        public int GetCount()
        {
            return _entries.Count;
        }

        /// <summary>The entry at a 1-based position.</summary>
        public IniSectionEntry GetSectionEntry(int nPosition)
        {
            return _entries[nPosition - 1];
        }

        /// <summary>The first entry with that key, in any case; null when there is none.</summary>
        public IniSectionEntry GetSectionEntry(string stKey)
        {
            return _entries.Find(e => string.Equals(e.GetKey(), stKey.Trim(), StringComparison.OrdinalIgnoreCase));
        }
    }
}
