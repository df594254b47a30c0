/*
 * Manages the folders that installed styles are read from and written to. Each RepositorySource
 * maps a style identification to a Company\Name\Version folder below its root. It parses the style
 * files there through StylesParser, installs a style by copying its file and relative images into
 * that folder, and uninstalls by deleting the folder and any parents left empty.
 * RepositorySourceCollection keeps the sources in priority order and raises Adding, Removing and
 * Moving events, whose handlers can veto by setting CancelException, before the list changes; the
 * matching after-event follows the change. OptionsHelper persists the external sources to a text
 * file, RepositoryConsistencyChecker diffs a folder against a source byte by byte, and
 * StylesRecursionChecker walks base style names to detect cycles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PELTELOR.ElreVia.VisualStyles
{
	/// <summary>
	/// A folder of installed styles. Each style lies in RootFolder\Company\Name\Version\, its .visustyle.xml file
	/// next to the files it embeds.
	/// </summary>
	internal class RepositorySource : IRepositorySource
	{
		/// <summary>
		/// Both listing and lookup match this suffix; Install names the file Name plus
		/// ".visustyle.xml", so the pattern finds it again.
		/// </summary>
		internal const string STYLE_FILE_PATTERN = "*.visustyle.xml";

		internal RepositorySource(string stName, string stRootFolder, bool bInternal)
		{
			Name = stName ?? throw new ArgumentNullException(nameof(stName));
			// Stored as a full path, so a relative folder resolves against the process's current
			// directory at construction; Uninstall relies on this prefix length.
			RootFolder = Path.GetFullPath(stRootFolder ?? throw new ArgumentNullException(nameof(stRootFolder)));
			Internal = bInternal;
		}

		public string Name { get; }
		public string RootFolder { get; }
		public bool Internal { get; }

		public IEnumerable<IVisualizationStyleMetaInformation> GetStylesMetaInformation() => GetAllStylesUncheckedMeta();

		public string GetFilePath(IVisualizationStyleIdentification ident)
		{
			string stFolder = GetStyleFolder(ident);
			if (!Directory.Exists(stFolder))
				return null;
			// Searches only the version folder itself, not its subfolders, and returns null when
			// it holds no style file; with several matches the pick follows Directory.GetFiles
			// order.
			return Directory.GetFiles(stFolder, STYLE_FILE_PATTERN).FirstOrDefault();
		}

		internal string GetStyleFolder(IVisualizationStyleIdentification ident)
		{
			// Example: company "Co", name "Blue" and version 1.2 give RootFolder\Co\Blue\1.2;
			// Version.ToString prints only the given components, so 1.2 and 1.2.0 map to different
			// folders.
			return Path.Combine(RootFolder, ident.Company, ident.Name, ident.Version.ToString());
		}

		/// <summary>Reads the folder anew on each enumeration; files that cannot be parsed are skipped.</summary>
		internal IEnumerable<IVisualizationStyleMetaInformation> GetAllStylesUncheckedMeta()
		{
			if (!Directory.Exists(RootFolder))
				yield break;
			// Searches all subfolders, so style files lying outside the Company\Name\Version
			// layout are listed too.
			foreach (string stFile in Directory.GetFiles(RootFolder, STYLE_FILE_PATTERN, SearchOption.AllDirectories))
			{
				VisualizationStyle style;
				try
				{
					// Parses with throwing enabled, so a broken file arrives as an exception that
					// the catch below turns into a skip.
					style = StylesParser.ParseFile(stFile, true);
				}
				catch (VisualStylesException)
				{
					continue;
				}
				yield return style;
			}
		}

		internal VisualizationStyle FindStyleByIdentUnchecked(IVisualizationStyleIdentification ident)
		{
			string stFile = GetFilePath(ident);
			if (stFile == null)
				return null;
			VisualizationStyle style = StylesParser.ParseFile(stFile, false);
			// Parsing returns null on a fault here, and a file whose own identification differs
			// from the folder it sits in is rejected, so callers get either the exact style or
			// null.
			return style != null && style.Identification.Equals(ident) ? style : null;
		}

		/// <summary>
		/// Writes the style file from the stream into the style's folder (replacing an earlier installation) and copies
		/// the image files it names below stLocation along.
		/// </summary>
		internal void Install(VisualizationStyle style, Stream stream, string stLocation)
		{
			// Any earlier installation of the same identification is deleted entirely first,
			// including images it named that the new style no longer names.
			string stFolder = GetStyleFolder(style.Identification);
			if (Directory.Exists(stFolder))
				Directory.Delete(stFolder, true);
			Directory.CreateDirectory(stFolder);
			// Rewinds so that the whole stream is copied even if it was read before; the stream
			// must support seeking.
			stream.Seek(0, SeekOrigin.Begin);
			using (FileStream target = File.Create(Path.Combine(stFolder, style.Identification.Name + ".visustyle.xml")))
				stream.CopyTo(target);
			foreach (IVisualizationStyleEntry entry in style.OwnEntries)
			{
				VisualizationStyleImage image = entry.Value as VisualizationStyleImage;
				// Only images given by a relative path are copied; rooted paths keep pointing at
				// their original location, and Path.Combine would ignore stLocation for them
				// anyway.
				if (image == null || Path.IsPathRooted(image.RelativePath))
					continue;
				string stSource = Path.Combine(stLocation, image.RelativePath);
				// A missing source image is skipped without an error, leaving the installed style
				// without that file.
				if (!File.Exists(stSource))
					continue;
				string stTarget = Path.Combine(stFolder, image.RelativePath);
				// Creates the subfolders named in the relative path; for example "img\a.png" needs
				// stFolder\img.
				Directory.CreateDirectory(Path.GetDirectoryName(stTarget));
				File.Copy(stSource, stTarget, true);
			}
		}

		internal void Uninstall(IVisualizationStyleIdentification ident)
		{
			string stFolder = GetStyleFolder(ident);
			if (Directory.Exists(stFolder))
				Directory.Delete(stFolder, true);
			// remove the emptied name and company folders
			for (string stParent = Path.GetDirectoryName(stFolder); stParent != null && stParent.Length > RootFolder.Length; stParent = Path.GetDirectoryName(stParent))
			{
				// Stops at the first parent that is missing or still holds anything, so other
				// versions keep their name folder; the loop's length test keeps RootFolder itself
				// from being deleted.
				if (!Directory.Exists(stParent) || Directory.EnumerateFileSystemEntries(stParent).Any())
					break;
				Directory.Delete(stParent);
			}
		}

		public override string ToString() => Name + " (" + RootFolder + ")";
	}

	/// <summary>
	/// The ordered sources of the repository; the first source holding a style wins.
	/// </summary>
	internal class RepositorySourceCollection : IRepositorySourceCollection
	{
		/// <summary>
		/// Name given to the internal source that AssureSystemRepository creates.
		/// </summary>
		internal const string SYSTEM_REPOSITORY_NAME = "System";

		/// <summary>
		/// The list order is the lookup priority.
		/// </summary>
		private readonly List<RepositorySource> _sources = new List<RepositorySource>();

		internal event EventHandler<RepositorySourceAddingEventArgs> RepositorySourceAdding;
		internal event EventHandler<RepositorySourceEventArgs> RepositorySourceAdded;
		internal event EventHandler<RepositorySourceRemovingEventArgs> RepositorySourceRemoving;
		internal event EventHandler<RepositorySourceEventArgs> RepositorySourceRemoved;
		internal event EventHandler<RepositorySourceMovingEventArgs> RepositorySourceMoving;
		internal event EventHandler<RepositorySourceMovedEventArgs> RepositorySourceMoved;

		/// <summary>
		/// Builds a new collection on each access, holding only the system source.
		/// </summary>
		internal static RepositorySourceCollection SourcesWithSystemRepository
		{
			get
			{
				RepositorySourceCollection sources = new RepositorySourceCollection();
				sources.AssureSystemRepository();
				return sources;
			}
		}

		/// <summary>The folder of the installation's own styles, next to the program.</summary>
		internal static string SystemRepositoryFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VisualStyles");

		/// <summary>
		/// Returns the live list, not a copy: changes made through it raise none of the events and
		/// skip the name and system-source checks.
		/// </summary>
		internal IList<RepositorySource> _Sources => _sources;

		public int Count => _sources.Count;

		public IRepositorySource this[int nIndex] => _sources[nIndex];

		/// <summary>
		/// Appends the system source at the end, and only when no internal source is present, so
		/// repeated calls add it once.
		/// </summary>
		internal void AssureSystemRepository()
		{
			if (!_sources.Any(s => s.Internal))
				_sources.Add(new RepositorySource(SYSTEM_REPOSITORY_NAME, SystemRepositoryFolder, true));
		}

		/// <summary>Adds a source without raising events (used while loading the options).</summary>
		internal void AddLoaded(RepositorySource source)
		{
			// Performs no duplicate-name check and raises no events, so the loaded lines go in
			// exactly as read.
			_sources.Add(source);
		}

		public IRepositorySource Add(string stName, string stRootFolder)
		{
			// Names compare ordinally and case-sensitively, so "Local" and "local" may coexist;
			// this check runs before the Adding event.
			if (_sources.Any(s => s.Name == stName))
				throw new VisualStylesRepositoryException("A repository source named '" + stName + "' exists already");
			RepositorySource source = new RepositorySource(stName, stRootFolder, false);
			RepositorySourceAddingEventArgs adding = new RepositorySourceAddingEventArgs(source);
			// A handler vetoes by setting CancelException; it is thrown after the handlers ran and
			// before the list is touched, so no Added event follows.
			RepositorySourceAdding?.Invoke(this, adding);
			if (adding.CancelException != null)
				throw adding.CancelException;
			_sources.Add(source);
			RepositorySourceAdded?.Invoke(this, new RepositorySourceEventArgs(source));
			return source;
		}

		public void Remove(IRepositorySource source)
		{
			RepositorySource cast = source as RepositorySource;
			// Only the same instance counts, since RepositorySource keeps reference equality for
			// List.Contains.
			if (cast == null || !_sources.Contains(cast))
				throw new ArgumentException("Not a source of this repository", nameof(source));
			// The internal source cannot be removed; the exception comes before any event is
			// raised.
			if (cast.Internal)
				throw new VisualStylesRepositoryException("The system repository cannot be removed");
			RepositorySourceRemovingEventArgs removing = new RepositorySourceRemovingEventArgs(source);
			RepositorySourceRemoving?.Invoke(this, removing);
			if (removing.CancelException != null)
				throw removing.CancelException;
			_sources.Remove(cast);
			RepositorySourceRemoved?.Invoke(this, new RepositorySourceEventArgs(source));
		}

		public void Move(IRepositorySource source, int nNewIndex)
		{
			RepositorySource cast = source as RepositorySource;
			int nOldIndex = cast == null ? -1 : _sources.IndexOf(cast);
			if (nOldIndex < 0)
				throw new ArgumentException("Not a source of this repository", nameof(source));
			// nNewIndex is the final position after the move, so it must lie in 0..Count-1.
			if (nNewIndex < 0 || nNewIndex >= _sources.Count)
				throw new ArgumentOutOfRangeException(nameof(nNewIndex));
			RepositorySourceMovingEventArgs moving = new RepositorySourceMovingEventArgs(source, nOldIndex, nNewIndex);
			RepositorySourceMoving?.Invoke(this, moving);
			if (moving.CancelException != null)
				throw moving.CancelException;
			// Example with [A,B,C]: moving A to 2 first removes it, giving [B,C], then inserts it
			// at 2, giving [B,C,A].
			_sources.RemoveAt(nOldIndex);
			_sources.Insert(nNewIndex, cast);
			RepositorySourceMoved?.Invoke(this, new RepositorySourceMovedEventArgs(source, nOldIndex, nNewIndex));
		}

		/// <summary>
		/// Enumerates the live list; changing the collection during a foreach makes the List
		/// enumerator throw InvalidOperationException.
		/// </summary>
		public IEnumerator<IRepositorySource> GetEnumerator() => _sources.Cast<IRepositorySource>().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	/// <summary>
	/// Compares the files below a root folder with those of a repository source.
	/// </summary>
	internal class RepositoryConsistencyChecker
	{
		private readonly string _stRootFolder;
		private readonly string _stReposName;

		internal RepositoryConsistencyChecker(string stRootFolder, string stReposName)
		{
			// Both arguments must be null or both set; with both null, Check reports no
			// differences.
			if ((stRootFolder == null) != (stReposName == null))
				throw new ArgumentNullException(stRootFolder == null ? "stRootfolder" : "stReposName");
			_stRootFolder = stRootFolder;
			_stReposName = stReposName;
		}

		/// <summary>True when differences were found; messages start with the relative location of each.</summary>
		internal bool Check(out IEnumerable<string> messages)
		{
			List<string> list = new List<string>();
			messages = list;
			if (_stRootFolder == null)
				return false;
			// Looks the source up by exact name among the repository singleton's sources.
			IRepositorySource source = Repository.Singleton.Sources.FirstOrDefault(s => s.Name == _stReposName);
			if (source == null)
			{
				list.Add(_stReposName + ": no such repository source");
				return true;
			}
			// Keys are paths relative to each root, compared case-insensitively; values are the
			// full paths.
			Dictionary<string, string> expected = RelativeFiles(_stRootFolder);
			Dictionary<string, string> actual = RelativeFiles(source.RootFolder);
			foreach (KeyValuePair<string, string> file in expected)
			{
				string stActual;
				if (!actual.TryGetValue(file.Key, out stActual))
					list.Add(file.Key + ": missing in the repository source");
				else if (!File.ReadAllBytes(file.Value).SequenceEqual(File.ReadAllBytes(stActual)))
					list.Add(file.Key + ": differs");
			}
			// Lists the files that only the source has; the result is true whenever any message
			// was added.
			foreach (string stKey in actual.Keys.Where(k => !expected.ContainsKey(k)))
				list.Add(stKey + ": not expected in the repository source");
			return list.Count > 0;
		}

		private static Dictionary<string, string> RelativeFiles(string stRoot)
		{
			Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (Directory.Exists(stRoot))
				foreach (string stFile in Directory.GetFiles(stRoot, "*", SearchOption.AllDirectories))
					files[stFile.Substring(stRoot.TrimEnd(Path.DirectorySeparatorChar).Length + 1)] = stFile;
			return files;
		}
	}

	/// <summary>
	/// Lets StylesRecursionChecker walk the base styles of any style type by display name; the
	/// checker treats a null base name as the end of the chain.
	/// </summary>
	internal interface IStylesRecursionAdapter<T>
	{
		string GetDisplayName(T style);
		string GetBaseStyleDisplayName(T style);
		bool TryGetStyle(string stDisplayName, out T style);
	}

	/// <summary>
	/// Follows the base styles of a style and tells whether the chain comes back to a style already met.
	/// </summary>
	internal class StylesRecursionChecker<T>
	{
		private readonly IStylesRecursionAdapter<T> _adapter;

		internal StylesRecursionChecker(IStylesRecursionAdapter<T> adapter)
		{
			_adapter = adapter;
		}

		internal bool CausesRecursions(T style, out bool bWasHierarchyComplete)
		{
			// The starting style counts as visited, so a style that names itself as its base is a
			// recursion at once.
			HashSet<string> visited = new HashSet<string> { _adapter.GetDisplayName(style) };
			// style is replaced through TryGetStyle's out parameter, so each step reads the base
			// of the style just found.
			for (string stBase = _adapter.GetBaseStyleDisplayName(style); stBase != null; stBase = _adapter.GetBaseStyleDisplayName(style))
			{
				// Example A→B→A: visited starts as {A}, B is added and looked up, then adding its
				// base A fails, so the result is true with a complete hierarchy.
				if (!visited.Add(stBase))
				{
					bWasHierarchyComplete = true;
					return true;
				}
				// A base name the adapter cannot find ends the walk as no recursion but
				// incomplete, since the rest of the chain is unknown.
				if (!_adapter.TryGetStyle(stBase, out style))
				{
					bWasHierarchyComplete = false;
					return false;
				}
			}
			// The chain ended at a style without a base, and no name was met twice.
			bWasHierarchyComplete = true;
			return false;
		}
	}

	internal class StylesRecursionMetaAndDictionaryAdapter : IStylesRecursionAdapter<IVisualizationStyleMetaInformation>
	{
		private readonly Dictionary<string, IVisualizationStyleMetaInformation> _styles;

		internal StylesRecursionMetaAndDictionaryAdapter(Dictionary<string, IVisualizationStyleMetaInformation> styles)
		{
			_styles = styles;
		}

		public string GetDisplayName(IVisualizationStyleMetaInformation style) => style.Identification.DisplayName;

		public string GetBaseStyleDisplayName(IVisualizationStyleMetaInformation style) => style.BaseStyleDisplayName;

		/// <summary>
		/// The lookup uses the key comparer of the dictionary the caller passed in.
		/// </summary>
		public bool TryGetStyle(string stDisplayName, out IVisualizationStyleMetaInformation style) => _styles.TryGetValue(stDisplayName, out style);
	}

	/// <summary>
	/// The style currently shown as preview.
	/// </summary>
	internal class StylesPreview : IVisualizationStylesPreview
	{
		private readonly Repository _repository;
		private IVisualizationStyle _style;

		internal StylesPreview(Repository repository)
		{
			_repository = repository;
		}

		public IVisualizationStyle PreviewStyle
		{
			get { return _style; }
			set
			{
				// Compares references on the interface, so assigning the same instance again
				// raises nothing.
				if (_style == value)
					return;
				_style = value;
				// The sender is the repository, not this preview object.
				PreviewStyleChanged?.Invoke(_repository, EventArgs.Empty);
			}
		}

		public event EventHandler PreviewStyleChanged;
	}

	/// <summary>
	/// Stores the repository sources (name and folder, one per line) in the user's settings folder.
	/// </summary>
	internal static class OptionsHelper
	{
		/// <summary>
		/// Lies under the current user's roaming application data folder.
		/// </summary>
		internal static string OptionsFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VisualStyles", "RepositorySources.txt");

		internal static RepositorySourceCollection LoadRepositorySources()
		{
			RepositorySourceCollection sources = new RepositorySourceCollection();
			if (!File.Exists(OptionsFile))
				return sources;
			foreach (string stLine in File.ReadAllLines(OptionsFile))
			{
				string[] parts = stLine.Split('|');
				// Lines that do not split into exactly three fields at '|' are skipped without an
				// error; a source is internal only when its third field reads "internal".
				if (parts.Length == 3)
					sources.AddLoaded(new RepositorySource(parts[0], parts[1], parts[2] == "internal"));
			}
			return sources;
		}

		internal static void StoreRepositorySources(RepositorySourceCollection sources)
		{
			// Creates the settings folder on the first store; the file is then overwritten
			// completely.
			Directory.CreateDirectory(Path.GetDirectoryName(OptionsFile));
			// the system repository is always added on loading, at the folder of the running installation
			File.WriteAllLines(OptionsFile, sources._Sources.Where(s => !s.Internal).Select(s => s.Name + "|" + s.RootFolder + "|external"));
		}
	}
}
