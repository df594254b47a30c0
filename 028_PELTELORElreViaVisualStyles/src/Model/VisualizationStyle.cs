/*
 * Holds the in-memory model of a visual style and reads it from XML. StylesParser turns a
 * .visustyle.xml document into a VisualizationStyle with its identification, its own typed
 * entries, languages and localized strings, converting each entry value by its declared type.
 * ResolveBaseStyles must run after parsing to link the chain of base styles; until then Entries,
 * Languages and GetString see only the style's own data. Lookups walk the resolved chain from the
 * style toward its bases, so values of a derived style hide those of its bases.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace PELTELOR.ElreVia.VisualStyles
{
	internal class VisualizationStyleIdentification : IVisualizationStyleIdentification
	{
		/// <summary>
		/// DisplayNameHelper splits on this text, so a company or name containing "::" does not
		/// parse back into three parts.
		/// </summary>
		internal const string SEPARATOR = "::";

		public VisualizationStyleIdentification(string stCompany, string stName, Version version)
		{
			Company = stCompany;
			Name = stName;
			Version = version;
		}

		public string Company { get; }
		public string Name { get; }
		public Version Version { get; }
		/// <summary>
		/// Example: company "Co", name "Blue" and version 1.2 give "Co::Blue::1.2".
		/// </summary>
		public string DisplayName => Company + SEPARATOR + Name + SEPARATOR + Version;

		public override bool Equals(object obj)
		{
			IVisualizationStyleIdentification other = obj as IVisualizationStyleIdentification;
			// Equality compares the display name text ordinally and case-sensitively and accepts
			// any implementation of the interface; versions 1.2 and 1.2.0 print differently and so
			// are unequal.
			return other != null && other.DisplayName == DisplayName;
		}

		/// <summary>
		/// The hash comes from the same string, matching Equals.
		/// </summary>
		public override int GetHashCode() => DisplayName.GetHashCode();

		public override string ToString() => DisplayName;
	}

	/// <summary>
	/// Parses display names of the form vendor::name::version.
	/// </summary>
	internal static class DisplayNameHelper
	{
		internal static bool TryParseDisplayName(string stDisplayName, out IVisualizationStyleIdentification ident)
		{
			ident = null;
			// stDisplayName must not be null, since Split is called on it.
			string[] parts = stDisplayName.Split(new[] { VisualizationStyleIdentification.SEPARATOR }, StringSplitOptions.None);
			Version version;
			// Needs exactly three parts with a non-empty company and name, and a version that
			// Version.TryParse accepts (two to four numeric components), so "Co::Blue::1" fails.
			if (parts.Length != 3 || parts[0].Length == 0 || parts[1].Length == 0 || !Version.TryParse(parts[2], out version))
				return false;
			ident = new VisualizationStyleIdentification(parts[0], parts[1], version);
			return true;
		}
	}

	internal class VisualizationStyleEntry : IVisualizationStyleEntry
	{
		public VisualizationStyleEntry(string stName, VisualizationStyleEntryType type, object value, string stAttributes, string stComment)
		{
			Name = stName;
			Type = type;
			Value = value;
			// Missing attributes and comments become empty strings, never null.
			Attributes = stAttributes ?? string.Empty;
			Comment = stComment ?? string.Empty;
		}

		public string Name { get; }
		public VisualizationStyleEntryType Type { get; }
		public object Value { get; }
		public string Attributes { get; }
		public string Comment { get; }
		/// <summary>
		/// Both keys are the entry name itself.
		/// </summary>
		public string Key => Name;
		public string LocalizedKey => Name;
	}

	internal class VisualizationStyleFont : IVisualizationStyleFont
	{
		public VisualizationStyleFont(string stName, int nSize, FontStyle style)
		{
			Name = stName;
			Size = nSize;
			Style = style;
		}

		public string Name { get; }
		public int Size { get; }
		public FontStyle Style { get; }

		/// <summary>
		/// The size is taken in pixels, not points.
		/// </summary>
		public Font CreateFont() => new Font(Name, Size, Style, GraphicsUnit.Pixel);

		/// <summary>
		/// Invariant culture keeps the number free of culture-specific formatting; FormatValue
		/// writes font entries with this text.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", Name, Size, Style);

		internal static VisualizationStyleFont Parse(string st)
		{
			string[] parts = st.Split(',');
			if (parts.Length != 3)
				throw new FormatException("Font expected as name,size,style: " + st);
			// The name is trimmed; a bad size makes int.Parse throw FormatException, and an
			// unknown style name makes Enum.Parse throw ArgumentException.
			return new VisualizationStyleFont(parts[0].Trim(), int.Parse(parts[1], CultureInfo.InvariantCulture), (FontStyle)Enum.Parse(typeof(FontStyle), parts[2]));
		}

		/// <summary>
		/// Two fonts are equal when their name,size,style text matches, so the case of the name
		/// matters.
		/// </summary>
		public override bool Equals(object obj) => obj is VisualizationStyleFont f && f.ToString() == ToString();

		public override int GetHashCode() => ToString().GetHashCode();
	}

	internal class VisualizationStyleImage : IVisualizationStyleImage
	{
		public VisualizationStyleImage(string stImageFilePath, string stRelativePath)
		{
			ImageFilePath = stImageFilePath;
			RelativePath = stRelativePath;
		}

		/// <summary>The full path of the image file.</summary>
		public string ImageFilePath { get; }

		/// <summary>The path as written in the style file, relative to it where the image lies below it.</summary>
		public string RelativePath { get; }

		public override string ToString() => RelativePath;

		/// <summary>
		/// Equal only when both paths match; the hash uses ImageFilePath alone, which stays
		/// consistent with that.
		/// </summary>
		public override bool Equals(object obj) => obj is VisualizationStyleImage i && i.ImageFilePath == ImageFilePath && i.RelativePath == RelativePath;

		public override int GetHashCode() => (ImageFilePath ?? string.Empty).GetHashCode();
	}

	internal enum BaseStyleResolutionInfo
	{
		/// <summary>
		/// Initial state of every style until ResolveBaseStyles runs.
		/// </summary>
		NotResolved,
		Success,
		NotFound,
		Recursion
	}

	internal class BaseStyleInfo
	{
		/// <summary>
		/// BaseStyle is non-null only with Success and an existing base; every other state carries
		/// null.
		/// </summary>
		public BaseStyleInfo(BaseStyleResolutionInfo state, VisualizationStyle baseStyle)
		{
			State = state;
			BaseStyle = baseStyle;
		}

		public BaseStyleResolutionInfo State { get; }
		public VisualizationStyle BaseStyle { get; }
	}

	/// <summary>
	/// A style as read from a .visustyle.xml file: identification, base style, own entries and strings.
	/// The entries of the base styles are added once they are resolved.
	/// </summary>
	internal class VisualizationStyle : IVisualizationStyle2
	{
		private readonly List<IVisualizationStyleEntry> _entries = new List<IVisualizationStyleEntry>();
		private readonly List<string> _languages = new List<string>();
		private readonly Dictionary<string, Dictionary<string, string>> _strings = new Dictionary<string, Dictionary<string, string>>();
		/// <summary>
		/// Starts unresolved with no base, so the chain walks in Entries, Languages and GetString
		/// stop at this style until resolution.
		/// </summary>
		private BaseStyleInfo _baseStyleInfo = new BaseStyleInfo(BaseStyleResolutionInfo.NotResolved, null);

		internal VisualizationStyle(IVisualizationStyleIdentification ident, string stBaseStyleDisplayName, bool bPartial, string stLocation)
		{
			Identification = ident;
			BaseStyleDisplayName = stBaseStyleDisplayName;
			IsPartialStyle = bPartial;
			Location = stLocation;
		}

		public IVisualizationStyleIdentification Identification { get; }
		public string BaseStyleDisplayName { get; }
		public bool IsPartialStyle { get; }

		/// <summary>The folder the style was read from; image paths are relative to it.</summary>
		internal string Location { get; }

		/// <summary>
		/// The lists are live: the parser fills them through these properties after construction.
		/// </summary>
		internal IList<IVisualizationStyleEntry> OwnEntries => _entries;
		internal IList<string> OwnLanguages => _languages;
		internal IDictionary<string, Dictionary<string, string>> OwnStrings => _strings;

		internal BaseStyleInfo BaseStyleInfo => _baseStyleInfo;

		public IEnumerable<IVisualizationStyleEntry> Entries
		{
			get
			{
				HashSet<string> names = new HashSet<string>();
				// Walks from this style to its bases, and the first entry with a given name wins.
				// Example: own Color, base Color and Size yield the own Color and the base Size.
				for (VisualizationStyle style = this; style != null; style = style._baseStyleInfo.BaseStyle)
					foreach (IVisualizationStyleEntry entry in style._entries)
						if (names.Add(entry.Name))
							yield return entry;
			}
		}

		public IVisualizationStyleEntry GetEntry(string stName)
		{
			// Searches the merged, deduplicated entries, so it returns the most derived entry of
			// that name, or null.
			foreach (IVisualizationStyleEntry entry in Entries)
				if (entry.Name == stName)
					return entry;
			return null;
		}

		public IEnumerable<string> Languages
		{
			get
			{
				List<string> languages = new List<string>();
				for (VisualizationStyle style = this; style != null; style = style._baseStyleInfo.BaseStyle)
					foreach (string stLanguage in style._languages)
						if (!languages.Contains(stLanguage))
							languages.Add(stLanguage);
				return languages;
			}
		}

		public string GetString(string stId, string stLanguage)
		{
			for (VisualizationStyle style = this; style != null; style = style._baseStyleInfo.BaseStyle)
			{
				Dictionary<string, string> texts;
				string st;
				// A style that has the id but not the language lets the search go on to its base,
				// so texts can be completed per language along the chain.
				if (style._strings.TryGetValue(stId, out texts) && texts.TryGetValue(stLanguage, out st))
					return st;
			}
			return null;
		}

		/// <summary>
		/// Resolves the chain of base styles, first in the given source and then in all sources of the repository.
		/// </summary>
		internal void ResolveBaseStyles(IRepositorySource src)
		{
			// The chain starts with this style's own name, so a base that names it back is
			// detected as a recursion.
			_baseStyleInfo = ResolveBaseStyles(src, new List<string> { Identification.DisplayName });
		}

		private BaseStyleInfo ResolveBaseStyles(IRepositorySource src, List<string> chain)
		{
			if (BaseStyleDisplayName == null)
				return _baseStyleInfo = new BaseStyleInfo(BaseStyleResolutionInfo.Success, null);
			if (chain.Contains(BaseStyleDisplayName))
				return _baseStyleInfo = new BaseStyleInfo(BaseStyleResolutionInfo.Recursion, null);
			IVisualizationStyleIdentification ident;
			VisualizationStyle baseStyle = null;
			if (DisplayNameHelper.TryParseDisplayName(BaseStyleDisplayName, out ident))
			{
				// Looks first in the given source, then through the repository singleton; each
				// call parses the base file anew into a new object.
				baseStyle = (src as RepositorySource)?.FindStyleByIdentUnchecked(ident);
				if (baseStyle == null && Repository.Singleton != null && Repository.Singleton.Sources != null)
					baseStyle = Repository.Singleton.FindStyleUnchecked(ident) as VisualizationStyle;
			}
			// A base name that does not parse as a display name also counts as not found.
			if (baseStyle == null)
				return _baseStyleInfo = new BaseStyleInfo(BaseStyleResolutionInfo.NotFound, null);
			chain.Add(BaseStyleDisplayName);
			// Resolves the base's own chain first with the grown chain list, so every style along
			// the chain gets its own _baseStyleInfo.
			BaseStyleInfo inner = baseStyle.ResolveBaseStyles(src, chain);
			if (inner.State == BaseStyleResolutionInfo.Recursion || inner.State == BaseStyleResolutionInfo.NotFound)
				return _baseStyleInfo = new BaseStyleInfo(inner.State, null);
			return _baseStyleInfo = new BaseStyleInfo(BaseStyleResolutionInfo.Success, baseStyle);
		}

		public bool TryGetEntry(string stName, out IVisualizationStyleEntry entry)
		{
			entry = GetEntry(stName);
			return entry != null;
		}

		public ICollection<IVisualizationStyleEntry> StyleEntries
		{
			// Returns a snapshot copy, so later changes to the chain are not reflected.
			get { return new List<IVisualizationStyleEntry>(Entries); }
		}

		/// <summary>The style info's RequiredVisuLibraryVersion, or null where it has none.</summary>
		public Version OptionalRequiredVisuLibraryVersion { get; internal set; }
	}

	/// <summary>
	/// Reads the .visustyle.xml file format:
	/// &lt;VisualizationStyle&gt;&lt;General&gt;&lt;StyleInfo&gt; Name, Company, Version, optional BaseStyle, Partial and RequiredVisuLibraryVersion &lt;/StyleInfo&gt;&lt;/General&gt;
	/// &lt;Entries&gt;&lt;Entry Name Type Value Attributes Comment/&gt;&lt;/Entries&gt;
	/// &lt;Strings&gt;&lt;Language Name/&gt; &lt;String Id&gt;&lt;Text Language&gt;..&lt;/Text&gt;&lt;/String&gt;&lt;/Strings&gt;&lt;/VisualizationStyle&gt;
	/// </summary>
	internal class StylesParser
	{
		private readonly Stream _stream;
		/// <summary>
		/// Folder that relative image paths are combined with; when null, the raw value is used as
		/// the image path.
		/// </summary>
		private readonly string _stLocation;
		private readonly bool _bThrowOnError;

		internal StylesParser(Stream stream, string stLocation, bool bThrowOnError)
		{
			_stream = stream;
			_stLocation = stLocation;
			_bThrowOnError = bThrowOnError;
		}

		internal static VisualizationStyle ParseFile(string stFile, bool bThrowOnError)
		{
			using (FileStream stream = File.OpenRead(stFile))
				return new StylesParser(stream, Path.GetDirectoryName(Path.GetFullPath(stFile)), bThrowOnError).ParseStyle();
		}

		/// <summary>The style, or null on a fault when the parser was told not to throw.</summary>
		internal VisualizationStyle ParseStyle()
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(_stream);
				return Parse(doc, _stLocation);
			}
			catch (Exception ex) when (!(ex is VisualStyleParseException))
			{
				if (!_bThrowOnError)
					return null;
				throw new VisualStyleParseException(ex.Message, ex);
			}
			catch (VisualStyleParseException)
			{
				if (!_bThrowOnError)
					return null;
				throw;
			}
		}

		internal static VisualizationStyle Parse(XmlDocument doc, string stLocation)
		{
			XmlElement info = doc.SelectSingleNode("/VisualizationStyle/General/StyleInfo") as XmlElement;
			if (info == null)
				throw new VisualStyleParseException("Missing /VisualizationStyle/General/StyleInfo");
			Version version;
			string stName = Text(info, "Name"), stCompany = Text(info, "Company");
			// Name, Company and a Version text are required; a missing child gives null, which the
			// ?? turns into a failing parse.
			if (string.IsNullOrEmpty(stName) || string.IsNullOrEmpty(stCompany) || !Version.TryParse(Text(info, "Version") ?? string.Empty, out version))
				throw new VisualStyleParseException("The style info needs a name, a company and a version");
			string stBase = Text(info, "BaseStyle");
			VisualizationStyle style = new VisualizationStyle(new VisualizationStyleIdentification(stCompany, stName, version),
				string.IsNullOrEmpty(stBase) ? null : stBase, Text(info, "Partial") == "true", stLocation);
			Version requiredVisuLibraryVersion;
			// The required version is optional and stays null both when it is absent and when it
			// does not parse.
			if (Version.TryParse(Text(info, "RequiredVisuLibraryVersion") ?? string.Empty, out requiredVisuLibraryVersion))
				style.OptionalRequiredVisuLibraryVersion = requiredVisuLibraryVersion;

			foreach (XmlElement entry in doc.SelectNodes("/VisualizationStyle/Entries/Entry"))
			{
				VisualizationStyleEntryType type;
				// Enum.TryParse is case-sensitive here and also accepts numeric text; one unknown
				// type fails the whole file.
				if (!Enum.TryParse(entry.GetAttribute("Type"), out type))
					throw new VisualStyleParseException("Unknown type of entry " + entry.GetAttribute("Name") + ": " + entry.GetAttribute("Type"));
				// GetAttribute returns an empty string for a missing attribute, so a missing Value
				// fails the numeric types but is kept as empty text for types without a
				// conversion.
				style.OwnEntries.Add(new VisualizationStyleEntry(entry.GetAttribute("Name"), type, ParseValue(type, entry.GetAttribute("Value"), stLocation),
					entry.GetAttribute("Attributes"), entry.GetAttribute("Comment")));
			}
			foreach (XmlElement language in doc.SelectNodes("/VisualizationStyle/Strings/Language"))
				style.OwnLanguages.Add(language.GetAttribute("Name"));
			foreach (XmlElement str in doc.SelectNodes("/VisualizationStyle/Strings/String"))
			{
				Dictionary<string, string> texts = new Dictionary<string, string>();
				foreach (XmlElement text in str.SelectNodes("Text"))
					texts[text.GetAttribute("Language")] = text.InnerText;
				// A repeated String Id replaces the earlier entry entirely.
				style.OwnStrings[str.GetAttribute("Id")] = texts;
			}
			return style;
		}

		internal static object ParseValue(VisualizationStyleEntryType type, string stValue, string stLocation)
		{
			try
			{
				switch (type)
				{
					// bool.Parse ignores case, so "True" and "true" both work.
					case VisualizationStyleEntryType.Boolean: return bool.Parse(stValue);
					// Invariant culture means "1.5" is always read with a dot as the decimal
					// separator.
					case VisualizationStyleEntryType.Int: return int.Parse(stValue, CultureInfo.InvariantCulture);
					case VisualizationStyleEntryType.Double: return double.Parse(stValue, CultureInfo.InvariantCulture);
					case VisualizationStyleEntryType.Font: return VisualizationStyleFont.Parse(stValue);
					case VisualizationStyleEntryType.Image:
						// Path.Combine returns stValue unchanged when it is rooted; the relative
						// form is kept for writing the file back.
						return new VisualizationStyleImage(stLocation == null ? stValue : Path.Combine(stLocation, stValue), stValue);
					// All other types keep the raw attribute text.
					default: return stValue;
				}
			}
			catch (FormatException ex)
			{
				throw new VisualStyleParseException("Value '" + stValue + "' is no " + type, ex);
			}
		}

		internal static string FormatValue(VisualizationStyleEntryType type, object value)
		{
			switch (type)
			{
				// Writes lowercase text, which bool.Parse reads back.
				case VisualizationStyleEntryType.Boolean: return Convert.ToBoolean(value, CultureInfo.InvariantCulture) ? "true" : "false";
				// Writes the path as it was read, not the absolute ImageFilePath.
				case VisualizationStyleEntryType.Image: return ((VisualizationStyleImage)value).RelativePath;
				// Fonts pass through their invariant ToString here.
				default: return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Returns the child element's text, or null when the child is missing; stChild is an XPath
		/// expression relative to parent.
		/// </summary>
		private static string Text(XmlElement parent, string stChild) => (parent.SelectSingleNode(stChild) as XmlElement)?.InnerText;
	}
}
