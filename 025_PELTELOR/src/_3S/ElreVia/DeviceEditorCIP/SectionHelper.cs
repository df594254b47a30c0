/*
 * Finds a parameter section by name, either among the top-level sections of a parameter set or
 * among the subsections of a given section. If no section has that name, it adds one with the
 * given name and description, made as string references in the set's string table.
 */
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP
{
    public class SectionHelper
    {
        /// <summary>
        /// Returns the first section whose name matches exactly, or null if none does.
        /// </summary>
        private static IParameterSection2 FindSection(IParameterSection2[] sections, string stName)
        {
            foreach (IParameterSection2 section in sections)
            {
                if (section.Name == stName)
                    return section;
            }
            return null;
        }

        public static IParameterSection2 GetOrCreateSection(IParameterSet2 param, IParameterSection2 subsection, string stName, string  stDescription)
        {
            IParameterSection2 section = null;

			IParameterSection2[] sectionArray;
            if (subsection == null)
                sectionArray = param.GetTopLevelSections();
            else
				sectionArray = subsection.SubSections;

			section = FindSection(sectionArray, stName);
			// When the set has no string table, nothing is created and null is returned for a
			// missing section.
			if (section == null && param.StringTable != null)
            {
                IStringTable table = param.StringTable;
                if (subsection == null)
                {
                    section = param.AddParameterSection(table.CreateStringRef("", "", stName),
                        table.CreateStringRef("", "", stDescription), -1);
                }
                else
                {
                    section = subsection.AddSubSection(table.CreateStringRef("", "", stName),
                    table.CreateStringRef("", "", stDescription), -1);
                }
            }
            return section;
        }
    }
}
