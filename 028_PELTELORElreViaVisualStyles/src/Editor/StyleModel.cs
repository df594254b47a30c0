/*
 * Holds and edits the contents of one style file. StyleModel wraps a StyleDataModel, tracks the
 * modified flag and raises events for the editor. StyleDataModel loads the file's own entries,
 * languages and strings, then merges in the base style's entries flagged FromBaseStyle. Save skips
 * those flagged entries, so the file only ever holds the style's own data. Every undoable change
 * is a StyleAction that pairs a redo closure with an undo closure and raises Changed on the data
 * after each run. TokenizedEntry reads and rewrites one dot-separated part of an entry name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using VisuStylesRes = PELTELOR.ElreVia.VisualStyles.Resources.Strings;

namespace PELTELOR.ElreVia.VisualStyles.Editor
{
	/// <summary>
	/// The contents of one style file being edited, with its modified state. Created for a file by
	/// <see cref="Load"/> or <see cref="CreateNew"/> and shown by the <see cref="StyleControl"/>.
	/// </summary>
	public class StyleModel : IStyleContentModel
	{
		/// <summary>
		/// Shared with the editor pages through DataModel; they change it through StyleAction.
		/// </summary>
		private readonly StyleDataModel _dataModel;
		/// <summary>
		/// Changed only through SetModified, which raises ModifiedChanged only when the value
		/// really changes.
		/// </summary>
		private bool _bModified;

		internal StyleModel(StyleDataModel dataModel, bool bReadOnly)
		{
			_dataModel = dataModel;
			ReadOnly = bReadOnly;
		}

		public static StyleModel Load(string stFilePath, bool bReadOnly)
		{
			// The parser yields only the file's own entries, so the inherited ones must be merged
			// in afterwards.
			StyleModel model = new StyleModel(StyleDataModel.Load(stFilePath), bReadOnly);
			model._dataModel.ResolveBaseStyles();
			return model;
		}

		/// <summary>A new style named after its file; company and version start as MyCompany and 1.0.0.0.</summary>
		public static StyleModel CreateNew(string stFilePath, string stOptionalVisuProfile, string stOptionalBaseStyle)
		{
			string stName = Path.GetFileName(stFilePath);
			// The suffix test ignores case: "Blue.VisuStyle.xml" gives "Blue", while "Blue.xml"
			// keeps its whole name.
			if (stName.EndsWith(".visustyle.xml", StringComparison.OrdinalIgnoreCase))
				stName = stName.Substring(0, stName.Length - ".visustyle.xml".Length);
			StyleDataModel data = new StyleDataModel
			{
				Name = stName,
				Company = "MyCompany",
				Version = "1.0.0.0",
				BaseStyle = stOptionalBaseStyle,
				InformationalProfile = stOptionalVisuProfile,
				OptionalStyleFilePath = Path.GetFullPath(stFilePath)
			};
			// A new style is never read-only.
			StyleModel model = new StyleModel(data, false);
			// Resolving before the first save does not change the file, since Save skips inherited
			// entries; it only fills the model for display.
			data.ResolveBaseStyles();
			model.Save(stFilePath);
			return model;
		}

		internal StyleDataModel DataModel => _dataModel;

		public bool Modified => _bModified;

		public bool ReadOnly { get; }

		/// <summary>
		/// Set by Load and CreateNew, and replaced by the full path each time Save writes a file.
		/// </summary>
		public string OptionalFilePath => _dataModel.OptionalStyleFilePath;

		public string InformationalProfile
		{
			get { return _dataModel.InformationalProfile; }
			// Not undoable and does not raise the data's Changed event; the caller marks the model
			// modified itself.
			set
			{
				_dataModel.InformationalProfile = value;
				InformationalProfileChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler ModifiedChanged;

		public event EventHandler Saved;

		public event EventHandler InformationalProfileChanged;

		internal void SetModified(bool bModified)
		{
			// Without this check, handlers would run on every call even when the state stays the
			// same.
			if (_bModified == bModified)
				return;
			_bModified = bModified;
			ModifiedChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// If writing the file throws, the model stays modified and Saved is not raised.
		/// </summary>
		public void Save(string stFilePath)
		{
			_dataModel.Save(stFilePath);
			SetModified(false);
			Saved?.Invoke(this, EventArgs.Empty);
		}

		public string Validate() => _dataModel.Validate();
	}

	/// <summary>
	/// One entry of the style being edited. Entries taken over from the base style are marked and are not saved.
	/// </summary>
	internal class StyleDataEntry
	{
		/// <summary>
		/// Null attributes and comments become empty strings, so WriteEntry can test their length
		/// without a null check.
		/// </summary>
		internal StyleDataEntry(string stName, VisualizationStyleEntryType type, object value, string stAttributes, string stComment, bool bFromBaseStyle)
		{
			Name = stName;
			Type = type;
			Value = value;
			Attributes = stAttributes ?? string.Empty;
			Comment = stComment ?? string.Empty;
			FromBaseStyle = bFromBaseStyle;
		}

		internal string Name { get; set; }
		internal VisualizationStyleEntryType Type { get; set; }
		internal object Value { get; set; }
		internal string Attributes { get; set; }
		internal string Comment { get; set; }
		internal bool FromBaseStyle { get; set; }

		/// <summary>
		/// The copy shares the same Value object, so a font or image value is not duplicated.
		/// </summary>
		internal StyleDataEntry Clone() => new StyleDataEntry(Name, Type, Value, Attributes, Comment, FromBaseStyle);

		/// <summary>A value of the given type that stands for "nothing set yet".</summary>
		internal static object DefaultValue(VisualizationStyleEntryType type)
		{
			// String and every type not listed fall back to the empty string.
			switch (type)
			{
				case VisualizationStyleEntryType.Boolean: return false;
				case VisualizationStyleEntryType.Int: return 0;
				case VisualizationStyleEntryType.Double: return 0.0;
				case VisualizationStyleEntryType.Font: return new VisualizationStyleFont("Arial", 12, System.Drawing.FontStyle.Regular);
				case VisualizationStyleEntryType.Image: return new VisualizationStyleImage(string.Empty, string.Empty);
				default: return string.Empty;
			}
		}
	}

	/// <summary>
	/// The data of a style being edited: the general information, the entries (own ones and those of the base style)
	/// and the localized strings.
	/// </summary>
	internal class StyleDataModel
	{
		/// <summary>
		/// Each dot-separated part of an entry name must match: "Button.Fill_2" passes, while
		/// "2D.Fill" and "Button..Fill" (empty part) fail.
		/// </summary>
		private static readonly Regex s_nameToken = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

		internal string Name { get; set; }
		internal string Company { get; set; }
		internal string Version { get; set; }
		internal string BaseStyle { get; set; }
		internal string InformationalProfile { get; set; }
		internal string OptionalStyleFilePath { get; set; }

		/// <summary>
		/// Own and inherited entries in one list; its order is the order in which entries are shown
		/// and saved.
		/// </summary>
		internal List<StyleDataEntry> Entries { get; } = new List<StyleDataEntry>();
		internal List<string> Languages { get; } = new List<string>();

		/// <summary>Text per string id and language.</summary>
		internal SortedDictionary<string, Dictionary<string, string>> Strings { get; } = new SortedDictionary<string, Dictionary<string, string>>();

		/// <summary>Raised after each change made through the undoable actions.</summary>
		internal event EventHandler Changed;

		/// <summary>
		/// Called by StyleAction after every redo and undo, which lets open pages refresh.
		/// </summary>
		internal void RaiseChanged() => Changed?.Invoke(this, EventArgs.Empty);

		internal static StyleDataModel Load(string stFilePath)
		{
			// The full path is stored, so later saves and the folder passed to the parser do not
			// depend on the current directory.
			string stFullPath = Path.GetFullPath(stFilePath);
			XmlDocument doc = new XmlDocument();
			doc.Load(stFullPath);
			VisualizationStyle style = StylesParser.Parse(doc, Path.GetDirectoryName(stFullPath));
			StyleDataModel model = new StyleDataModel
			{
				Name = style.Identification.Name,
				Company = style.Identification.Company,
				Version = style.Identification.Version.ToString(),
				BaseStyle = style.BaseStyleDisplayName,
				InformationalProfile = (doc.SelectSingleNode("/VisualizationStyle/General/StyleInfo/InformationalProfile") as XmlElement)?.InnerText,
				OptionalStyleFilePath = stFullPath
			};
			// Only the style's own entries are taken here, all marked as not inherited.
			foreach (IVisualizationStyleEntry entry in style.OwnEntries)
				model.Entries.Add(new StyleDataEntry(entry.Name, entry.Type, entry.Value, entry.Attributes, entry.Comment, false));
			model.Languages.AddRange(style.OwnLanguages);
			// Each text dictionary is copied, so later edits do not reach the parsed style's
			// dictionaries.
			foreach (KeyValuePair<string, Dictionary<string, string>> str in style.OwnStrings)
				model.Strings[str.Key] = new Dictionary<string, string>(str.Value);
			return model;
		}

		/// <summary>
		/// Takes the entries of the base style (and its base styles) that this style does not set itself.
		/// </summary>
		internal void ResolveBaseStyles()
		{
			// Dropping the old inherited entries first lets this run again after a base style
			// change without duplicating entries.
			Entries.RemoveAll(e => e.FromBaseStyle);
			// With no base style, no repository, no sources, an unparsable display name or a style
			// that cannot be found, only own entries remain.
			if (string.IsNullOrEmpty(BaseStyle) || Repository.Singleton == null || Repository.Singleton.Sources == null)
				return;
			IVisualizationStyleIdentification ident;
			if (!DisplayNameHelper.TryParseDisplayName(BaseStyle, out ident))
				return;
			IVisualizationStyle baseStyle = Repository.Singleton.FindStyle(ident);
			if (baseStyle == null)
				return;
			// An own entry hides the base entry of the same name. Example: own "Button.Fill" keeps
			// the base "Button.Fill" out, while base "Button.Text" is appended after all own
			// entries.
			HashSet<string> own = new HashSet<string>(Entries.Select(e => e.Name));
			foreach (IVisualizationStyleEntry entry in baseStyle.Entries)
				if (!own.Contains(entry.Name))
					Entries.Add(new StyleDataEntry(entry.Name, entry.Type, entry.Value, entry.Attributes, entry.Comment, true));
		}

		internal void Save(string stFilePath)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("VisualizationStyle");
			doc.AppendChild(root);
			XmlElement info = doc.CreateElement("StyleInfo");
			root.AppendChild(doc.CreateElement("General")).AppendChild(info);
			AddText(info, "Name", Name);
			AddText(info, "Company", Company);
			AddText(info, "Version", Version);
			// BaseStyle and InformationalProfile elements are written only when they have a value,
			// so an empty value produces no element.
			if (!string.IsNullOrEmpty(BaseStyle))
				AddText(info, "BaseStyle", BaseStyle);
			if (!string.IsNullOrEmpty(InformationalProfile))
				AddText(info, "InformationalProfile", InformationalProfile);
			XmlElement entries = (XmlElement)root.AppendChild(doc.CreateElement("Entries"));
			// Inherited entries are left out, so the file keeps only what the style sets itself.
			foreach (StyleDataEntry entry in Entries.Where(e => !e.FromBaseStyle))
				entries.AppendChild(WriteEntry(doc, entry));
			XmlElement strings = (XmlElement)root.AppendChild(doc.CreateElement("Strings"));
			// All Language elements come first, then one String element per id, each with one Text
			// child per language that has a text.
			foreach (string stLanguage in Languages)
				((XmlElement)strings.AppendChild(doc.CreateElement("Language"))).SetAttribute("Name", stLanguage);
			foreach (KeyValuePair<string, Dictionary<string, string>> str in Strings)
			{
				XmlElement element = (XmlElement)strings.AppendChild(doc.CreateElement("String"));
				element.SetAttribute("Id", str.Key);
				foreach (KeyValuePair<string, string> text in str.Value)
				{
					XmlElement textElement = AddText(element, "Text", text.Value);
					textElement.SetAttribute("Language", text.Key);
				}
			}
			// The stored path changes only after the document has been written.
			string stFullPath = Path.GetFullPath(stFilePath);
			doc.Save(stFullPath);
			OptionalStyleFilePath = stFullPath;
		}

		/// <summary>
		/// Also builds the clipboard XML for copy. Empty attributes and comments are left out, and
		/// the value text comes from StylesParser.FormatValue.
		/// </summary>
		internal static XmlElement WriteEntry(XmlDocument doc, StyleDataEntry entry)
		{
			XmlElement element = doc.CreateElement("Entry");
			element.SetAttribute("Name", entry.Name);
			element.SetAttribute("Type", entry.Type.ToString());
			element.SetAttribute("Value", StylesParser.FormatValue(entry.Type, entry.Value));
			if (entry.Attributes.Length > 0)
				element.SetAttribute("Attributes", entry.Attributes);
			if (entry.Comment.Length > 0)
				element.SetAttribute("Comment", entry.Comment);
			return element;
		}

		private static XmlElement AddText(XmlElement parent, string stName, string stText)
		{
			// A null text gives an empty element rather than a missing one.
			XmlElement element = parent.OwnerDocument.CreateElement(stName);
			element.InnerText = stText ?? string.Empty;
			parent.AppendChild(element);
			return element;
		}

		/// <summary>Null when the style is valid, else the text of the first fault found.</summary>
		internal string Validate()
		{
			Version version;
			// The identification separator is not allowed in name or company.
			if (string.IsNullOrWhiteSpace(Name) || string.IsNullOrWhiteSpace(Company) || Name.Contains(VisualizationStyleIdentification.SEPARATOR) || Company.Contains(VisualizationStyleIdentification.SEPARATOR))
				return VisuStylesRes.ValidationStyleInfoIncomplete;
			if (!System.Version.TryParse(Version ?? string.Empty, out version))
				return string.Format(VisuStylesRes.ValidationInvalidVersion, Version);
			if (!string.IsNullOrEmpty(BaseStyle))
			{
				IVisualizationStyleIdentification ident;
				// A missing repository counts as a base style that cannot be found.
				if (!DisplayNameHelper.TryParseDisplayName(BaseStyle, out ident) || Repository.Singleton == null || Repository.Singleton.FindStyle(ident) == null)
					return string.Format(VisuStylesRes.ValidationBaseStyleNotFound, BaseStyle);
			}
			HashSet<string> names = new HashSet<string>();
			// Inherited entries are checked too, since they sit in the same list.
			foreach (StyleDataEntry entry in Entries)
			{
				if (string.IsNullOrEmpty(entry.Name) || !entry.Name.Split('.').All(s_nameToken.IsMatch))
					return string.Format(VisuStylesRes.ValidationInvalidEntryName, entry.Name);
				// Names are compared with exact case, so "Fill" and "fill" are two different
				// entries.
				if (!names.Add(entry.Name))
					return string.Format(VisuStylesRes.ValidationDuplicateEntryName, entry.Name);
				VisualizationStyleImage image = entry.Value as VisualizationStyleImage;
				// An image entry fails when its value is not a VisualizationStyleImage or when its
				// file does not exist.
				if (entry.Type == VisualizationStyleEntryType.Image && (image == null || !File.Exists(image.ImageFilePath)))
					return string.Format(VisuStylesRes.ValidationImageNotFound, entry.Name, image?.RelativePath);
			}
			foreach (string stLanguage in Languages)
				if (string.IsNullOrWhiteSpace(stLanguage))
					return VisuStylesRes.ValidationEmptyLanguage;
			return null;
		}

		/// <summary>A name not used yet, made from the given one by appending a number.</summary>
		internal string UniqueEntryName(string stName)
		{
			// The number is always appended to the original name, and inherited names count as
			// taken: with "NewEntry" and "NewEntry1" in use, the result is "NewEntry2".
			string stResult = stName;
			for (int n = 1; Entries.Any(e => e.Name == stResult); n++)
				stResult = stName + n.ToString(CultureInfo.InvariantCulture);
			return stResult;
		}
	}

	/// <summary>
	/// An entry's name split into its dot separated tokens.
	/// </summary>
	internal class TokenizedEntry
	{
		internal TokenizedEntry(StyleDataEntry entry)
		{
			StyleEntry = entry;
		}

		internal StyleDataEntry StyleEntry { get; }

		/// <summary>
		/// Split again on every read, so the tokens always match the current name.
		/// </summary>
		private string[] Tokens => StyleEntry.Name.Split('.');

		internal int TokenCount => Tokens.Length;

		internal string GetToken(int nIndex) => Tokens[nIndex];

		/// <summary>
		/// Rewrites one token and joins the name again: "Button.Fill.Color" with SetToken("Back",
		/// 1) becomes "Button.Back.Color". An index outside the tokens throws.
		/// </summary>
		internal void SetToken(string stValue, int nIndex)
		{
			string[] tokens = Tokens;
			tokens[nIndex] = stValue;
			StyleEntry.Name = string.Join(".", tokens);
		}
	}

	/// <summary>
	/// An undoable change of the style data, given as the two ways of applying it.
	/// </summary>
	internal class StyleAction : IUndoableAction
	{
		private readonly StyleDataModel _model;
		private readonly Action _redo;
		private readonly Action _undo;

		/// <summary>
		/// Redo and undo must be exact inverses of each other; model is the data whose Changed
		/// event fires after each run.
		/// </summary>
		internal StyleAction(StyleDataModel model, string stDescription, Action redo, Action undo)
		{
			_model = model;
			Description = stDescription;
			_redo = redo;
			_undo = undo;
		}

		public string Description { get; }

		public object Redo()
		{
			_redo();
			_model.RaiseChanged();
			return null;
		}

		public object Undo()
		{
			_undo();
			_model.RaiseChanged();
			return null;
		}

		/// <summary>Replaces the list of entries (insert, delete, move and sort) and back.</summary>
		internal static StyleAction ReplaceEntries(StyleDataModel model, string stDescription, List<StyleDataEntry> newEntries)
		{
			// The old list is copied when the action is built. The new list is kept as given and
			// read again on every redo.
			List<StyleDataEntry> oldEntries = new List<StyleDataEntry>(model.Entries);
			return new StyleAction(model, stDescription,
				() => { model.Entries.Clear(); model.Entries.AddRange(newEntries); },
				() => { model.Entries.Clear(); model.Entries.AddRange(oldEntries); });
		}

		/// <summary>Sets one value and back.</summary>
		internal static StyleAction SetValue<T>(StyleDataModel model, string stDescription, Func<T> get, Action<T> set, T newValue)
		{
			// The old value is read when the action is built, so undo restores the value from that
			// moment.
			T oldValue = get();
			return new StyleAction(model, stDescription, () => set(newValue), () => set(oldValue));
		}
	}
}
