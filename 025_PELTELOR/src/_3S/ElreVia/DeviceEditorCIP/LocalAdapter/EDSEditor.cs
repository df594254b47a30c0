/*
 * Reads an EDS text file into an ordered list of bracketed sections, each holding named entries
 * whose values may span several lines. Callers can add, replace, remove or update sections and
 * entries by case-insensitive name, and the whole list can be written back out. Parsing is
 * line-driven: EDSEditor splits the file at section headers, Section.AddContent splits each
 * section at 'name = value' lines, and SectionEntry.AddContent collects the value lines. Writing
 * goes the other way, with each Section and SectionEntry rendering its own indented text through
 * ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using _3S.ElreVia.Utilities;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace _3S.ElreVia.DeviceEditorCIP.LocalAdapter
{
	public class EDSEditor
	{
		LList<Section> _sections;

		public EDSEditor(string FilePath)
		{
			// Lines before the first section header have no section to join and are dropped.
			LList<string> lines = AuthFile.ReadAllLines(FilePath).ToLList();
			Section CurrentSection = null;
			LList<string> SectionContent = new LList<string>();

			_sections = new LList<Section>();

			foreach (string line in lines)
			{
				Section section = Section.Parse(line);

				if (section != null)
				{
					// A new header closes the previous section, so that section's collected lines
					// are parsed before switching.
					if (CurrentSection != null)
					{
						// Parse section content
						CurrentSection.AddContent(SectionContent);

						// The same list is reused for the next section. Clearing it keeps one
						// section's lines out of the next, and this works because AddContent
						// copies the strings into entry values and does not keep the list.
						SectionContent.Clear();
					}

					CurrentSection = section;
					_sections.Add(CurrentSection);
				}
				else if (CurrentSection != null)
				{
					SectionContent.Add(line);
				}
			}

			// Parse section content
			if (CurrentSection != null)
				CurrentSection.AddContent(SectionContent);
		}

		public bool AddSection(Section section)
		{
			_sections.Add(section);
            return true;
		}

		public bool RemoveSection(string Name)
		{
			bool bRetVal = false;
			int index = IndexOf(Name);

			if (index >= 0)
			{
				_sections.RemoveAt(index);
				bRetVal = true;
			}			
			return bRetVal;
		}

		public bool InsertSection(int index, Section section)
		{
			bool bRetVal = false;
            if (index >= 0)
			{
				_sections.Insert(index, section);
				bRetVal = true;
			}			
			return bRetVal;
		}

		public int IndexOf(string Name)
		{
			// Names compare case-insensitively with the invariant culture, so 'params' finds
			// '[Params]'. The result is -1 when no section matches.
			return _sections.FindIndex(item => item.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Returns false and adds nothing when no section has that name.
		/// </summary>
		public bool ReplaceSection(string Name, Section section)
		{
			bool bRetVal = false;
			int index = IndexOf(Name);

			if (index >= 0)
			{
				_sections[index] = section;
				bRetVal = true;
			}
			return bRetVal;
		}

		/// <summary>
		/// Any exception, including one raised after the old file was deleted, is swallowed and
		/// reported as false.
		/// </summary>
		public bool Write(string FilePath)
		{
			bool bRetVal = true;
			try
			{
				if (AuthFile.Exists(FilePath))
				{
					AuthFile.Delete(FilePath);
				}

				LList<string> lines = new LList<string>();

				// The header line starts with '$', which the entry parser treats as a comment
				// marker.
				lines.Add(string.Format("$Generated with {0} {1}", Application.ProductName, Application.ProductVersion));
				lines.Add(string.Empty);

				// Each section's whole multi-line text, ending in the line break from AppendLine,
				// becomes a single element of the list.
				_sections.ForEach(section => lines.AddRange(new LList<string>() { section.ToString() }));
							
				AuthFile.WriteAllLines(FilePath, lines);
			}
			catch
			{
				bRetVal = false;
			}
			return bRetVal;
		}

		/// <summary>
		/// Creates the section at the end of the list when it is missing, then sets the entry
		/// inside it.
		/// </summary>
		public void SetSectionEntry(string SectionName, string EntryName, string Value)
		{
			Section section = GetSection(SectionName);

			if (section == null)
			{
				section = new Section { Name = SectionName };
				_sections.Add(section);
			}

			section.SetEntry(EntryName, Value);
		}

		public Section GetSection(string Name)
		{
			return _sections.Find(section => section.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
		}
	}

	public class Section
	{
		public string Name { get; set; }

		LList<SectionEntry> _entries { get; set; } = new LList<SectionEntry>();

		/// <summary>
		/// With the defaults, headers start in column 0 and each entry's first line is indented by
		/// 0 + 8 = 8 spaces.
		/// </summary>
		public int SectionIndentation { get; set; } = 0;

		public int ContentIndentation { get; set; } = 8;

		private static string s_sectionGroupName = "section";

		/// <summary>
		/// Matches a whole line such as '  [Device]  ' and captures 'Device'. The greedy group
		/// takes everything up to the last ']'.
		/// </summary>
		private static Regex s_sectionRegex = new Regex(@"^\s*\[(?<" + s_sectionGroupName + @">.*)\]\s*$");

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			if (SectionIndentation > 0)
				sb.Append(" ".PadRight(SectionIndentation));

			sb.AppendLine(string.Format("[{0}]", Name));
			foreach (SectionEntry entry in _entries)
			{
				if ((SectionIndentation + ContentIndentation) > 0)
					sb.Append(" ".PadRight(SectionIndentation + ContentIndentation));

				sb.AppendLine(entry.ToString());
			}
			return sb.ToString();
		}

		/// <summary>
		/// Lines before the first 'name = value' line are dropped, and later non-entry lines are
		/// appended to the current entry's values.
		/// </summary>
		public void AddContent(LList<string> Content)
		{
			SectionEntry CurrentEntry = null;
			LList<string> EntryContent = new LList<string>();

			foreach (string line in Content)
			{
				SectionEntry entry = SectionEntry.Parse(line);

				if (entry != null)
				{
					if (CurrentEntry != null)
					{
						// Parse entry content
						CurrentEntry.AddContent(EntryContent);

						EntryContent.Clear();
					}

					CurrentEntry = entry;
					_entries.Add(CurrentEntry);

				}
				else if (CurrentEntry != null)
				{
					EntryContent.Add(line);
				}
			}

			// Parse entry content
			if (CurrentEntry != null)
				CurrentEntry.AddContent(EntryContent);
		}

		public void AddContent(string Content)
		{
			AddContent(Content.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToLList());
		}

		public static Section Parse(string line)
		{
			Section section = null;

			Match match = s_sectionRegex.Match(line);

			if (match?.Success == true)
			{
				section = new Section { Name = match.Groups[s_sectionGroupName].Value };
			}

			return section;
		}

		public SectionEntry GetEntry(string Name)
		{
			return _entries.Find(entry => entry.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Replaces the entry's values with the lines of Value and makes the last line end with ';'
		/// ahead of any '$' comment. For example, '1 $ note' becomes '1;$ note', while '1;' stays
		/// unchanged.
		/// </summary>
		public void SetEntry(string Name, string Value)
		{
			SectionEntry entry = GetEntry(Name);

			if (entry == null)
			{
				entry = new SectionEntry { Name = Name };
				_entries.Add(entry);
			}

			entry.Value.Clear();
			LList<string> lines = Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToLList();

			string[] lastLine = lines[lines.Count - 1].Split(new char[] { '$' });
			string value = lastLine[0].TrimEnd();
			if (!value.EndsWith(";"))
			{
				if (lastLine.Count() > 1)
					lines[lines.Count - 1] = string.Format("{0};${1}", value, lastLine[1]);
				else
					lines[lines.Count - 1] = string.Format("{0};", value);			}
			entry.AddContent(lines);
		}
	}

	public class SectionEntry
	{
		private string _Name;

		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value.Trim();
			}
		}

		public LList<string> Value { get; set; } = new LList<string>();

		public int MultiLineIndentation { get; set; } = 16;

		private static string s_entryGroupName = "entry";

		private static string s_entryValueGroupName = "value";

		/// <summary>
		/// Matches 'VendCode = 1;' as name 'VendCode' and value '1;'. Names must be word characters
		/// only, so 'a b = 1' is not an entry.
		/// </summary>
		private static Regex s_entryRegex = new Regex(@"^\s*(?<" + s_entryGroupName + @">\w+)\s*=\s*(?<" + s_entryValueGroupName + @">.*)$");

		public void AddContent(LList<string> Content)
		{
			Content.ForEach(line =>
			{
				if (string.IsNullOrWhiteSpace(line) == false)
				{
					string content = line.Trim();

					// Value lines are stored trimmed, while a '$' comment line keeps its original
					// indentation.
					if (content.StartsWith("$") == false)
					{
						Value.Add(content);
					}
					else
					{
						// Comment
						Value.Add(line);
					}
				}
			});
		}

		public void AddContent(string Content)
		{
			AddContent(Content.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToLList());
		}

		public static SectionEntry Parse(string line)
		{
			SectionEntry entry = null;

			Match match = s_entryRegex.Match(line);
			if (match?.Success == true)
			{
				entry = new SectionEntry { Name = match.Groups[s_entryGroupName].Value };

				if (string.IsNullOrWhiteSpace(match.Groups[s_entryValueGroupName].Value) == false)
					entry.AddContent(new LList<string>() { match.Groups[s_entryValueGroupName].Value });
			}
			return entry;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(string.Format("{0} =", Name));
			// One value renders as 'Name = value'. Zero or several values put 'Name =' on its own
			// line and each value on a line of its own, indented by MultiLineIndentation spaces,
			// with no line break after the last.
			if (Value.Count == 1)
			{
				sb.Append(string.Format(" {0}", Value[0]));
			}
			else
			{
				sb.AppendLine();

				for (int i = 0; i < Value.Count; i++)
				{
					if (MultiLineIndentation > 0)
						sb.Append(" ".PadRight(MultiLineIndentation));

					sb.Append(Value[i]);
					if (i < (Value.Count - 1))
						sb.AppendLine();
				}
			}
			return sb.ToString();
		}
	}
}
