// Stand-in for the host platform: the host's INI file model (sections of key/value entries).
// Sections are found by name in any case; the list keeps the order they were added in.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.IniFiles
{
    public class IniFile
    {
        private readonly List<IniSection> _sections = new List<IniSection>();

        public void AddSection(IniSection section)
        {
            _sections.Add(section);
        }

        /// <summary>The first section of that name, in any case; null when there is none.</summary>
        public IniSection Find(string stSectionName)
        {
            return _sections.Find(s => string.Equals(s.Name, stSectionName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
