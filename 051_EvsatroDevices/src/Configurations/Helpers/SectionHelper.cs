/*
 * Finds parameter sections by exact name and creates them when absent. GetOrCreateSection searches
 * either the parameter set's top-level sections or one section's subsections, and on a miss adds a
 * new section named through the set's string table.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.Configurations.Helpers
{
    public static class SectionHelper
    {
        /// <summary>
        /// Extension method that returns the first section in array order whose name matches with
        /// case-sensitive ordinal equality, or null if none does.
        /// </summary>
        public static IParameterSection2 FindSection(this IParameterSection2[] sections, string name)
        {
            foreach (var section in sections)
            {
                if (section.Name == name)
                {
                    return section;
                }
            }

            return null;
        }

        public static bool ContainsSection(IParameterSection2[] sections, string name)
        {
            return FindSection(sections, name) != null;
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static IParameterSection2 GetOrCreateSection(IParameterSet2 param, IParameterSection2 subsection, string name)
        {
            IParameterSection2[] sectionContainer;

            // A null subsection selects the top level; otherwise the search and any creation
            // happen inside that subsection.
            if (subsection == null)
            {
                sectionContainer = param.GetTopLevelSections();
            }
            else
            {
                sectionContainer = subsection.SubSections;
            }

            var section2 = SectionHelper.FindSection(sectionContainer, name);

            // Without a string table no section can be created, so a miss returns null.
            if (section2 == null && param.StringTable != null)
            {
                var StringTable = param.StringTable;

                if (subsection == null)
                {
                    // The new section gets the given name and an empty second string reference,
                    // and is added at the same level that was searched.
                    section2 = param.AddParameterSection(StringTable.CreateStringRef(string.Empty, string.Empty, name), StringTable.CreateStringRef(string.Empty, string.Empty, string.Empty), -1);
                }
                else
                {
                    section2 = subsection.AddSubSection(StringTable.CreateStringRef(string.Empty, string.Empty, name), StringTable.CreateStringRef(string.Empty, string.Empty, string.Empty), -1);
                }
            }

            return section2;
        }
    }
}
