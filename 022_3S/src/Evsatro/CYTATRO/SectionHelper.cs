/*
 * Looks up a parameter section by name, either among the top-level sections of a parameter set or
 * among the children of a given section, and adds the section when it is missing and the set has a
 * string table.
 */
using _3S.ElreVia.DeviceObject;


namespace Evsatro.CYTATRO
{
    public class SectionHelper
    {
        /// <summary>
        /// Scans in order and compares names exactly, so case matters. The first match wins, and
        /// null means no match.
        /// </summary>
        private static IParameterSection2 FindSection(IParameterSection2[] sections, string stName)
        {
            foreach (IParameterSection2 section in sections)
            {
                if (section.Name == stName)
                {
                    return section;
                }
            }

            return null;
        }

        public static IParameterSection2 GetOrCreateSection(IParameterSet2 param, IParameterSection2 subsection, string stName)
        {
            IParameterSection2 section;
            IParameterSection2[] sections;

            if (subsection == null)
            {
                sections = param.GetTopLevelSections();
            }
            else
            {
                sections = subsection.SubSections;
            }

            section = FindSection(sections, stName);

            // Without a string table no name reference can be built, so a missing section comes
            // back as null.
            if (section == null && param.StringTable != null)
            {
                IStringTable table = param.StringTable;
                if (subsection == null)
                {
                    section = param.AddParameterSection(table.CreateStringRef("", "", stName), table.CreateStringRef("", "", ""), -1);
                }
                else
                {
                    section = subsection.AddSubSection(table.CreateStringRef("", "", stName), table.CreateStringRef("", "", ""), -1);
                }
            }

            return section;
        }
    }
}
