using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualStyles
{
	/// <summary>
	/// The value types a style entry can hold.
	/// </summary>
	public enum VisualizationStyleEntryType
	{
		Boolean,
		Int,
		Double,
		String,
		Font,
		Image,
		Color,
		UnsignedInt,
		ReferenceWithGuid
	}

	/// <summary>
	/// Identifies a style: vendor (company), name and version; its display name is vendor::name::version.
	/// </summary>
	public interface IVisualizationStyleIdentification
	{
		string Company { get; }
		string Name { get; }
		Version Version { get; }
		string DisplayName { get; }
	}

	public interface IVisualizationStyleMetaInformation
	{
		IVisualizationStyleIdentification Identification { get; }

		/// <summary>A partial style only completes other styles and cannot be used on its own.</summary>
		bool IsPartialStyle { get; }

		/// <summary>The display name of the base style, or null.</summary>
		string BaseStyleDisplayName { get; }
	}

	public interface IVisualizationStyleEntry
	{
		string Name { get; }
		VisualizationStyleEntryType Type { get; }
		object Value { get; }
		string Attributes { get; }
		string Comment { get; }

		/// <summary>The key the entry is stored under (its name).</summary>
		string Key { get; }

		/// <summary>The entry's localized name; a style stores none per entry, so this is the key.</summary>
		string LocalizedKey { get; }
	}

	public interface IVisualizationStyleFont
	{
		string Name { get; }

		/// <summary>Size in pixels.</summary>
		int Size { get; }
		FontStyle Style { get; }
		Font CreateFont();
	}

	public interface IVisualizationStyleImage
	{
		string ImageFilePath { get; }
	}

	public interface IVisualizationStyle
	{
		IVisualizationStyleIdentification Identification { get; }

		/// <summary>The entries of the style, those of its base styles included.</summary>
		IEnumerable<IVisualizationStyleEntry> Entries { get; }

		IVisualizationStyleEntry GetEntry(string stName);

		IEnumerable<string> Languages { get; }

		/// <summary>The text of a string in a language, or null.</summary>
		string GetString(string stId, string stLanguage);

		/// <summary>The entry of that name, if the style has one.</summary>
		bool TryGetEntry(string stName, out IVisualizationStyleEntry entry);

		/// <summary>The entries of the style, those of its base styles included, as a collection.</summary>
		ICollection<IVisualizationStyleEntry> StyleEntries { get; }
	}

	public interface IVisualizationStyle2 : IVisualizationStyle, IVisualizationStyleMetaInformation
	{
		/// <summary>The version of the visualisation library the style needs at least, or null where it names none.</summary>
		Version OptionalRequiredVisuLibraryVersion { get; }
	}

	/// <summary>
	/// One folder of the repository holding installed styles.
	/// </summary>
	public interface IRepositorySource
	{
		string Name { get; }
		string RootFolder { get; }

		/// <summary>The system repository of the installation.</summary>
		bool Internal { get; }
		IEnumerable<IVisualizationStyleMetaInformation> GetStylesMetaInformation();
		string GetFilePath(IVisualizationStyleIdentification ident);
	}

	public interface IRepositorySourceCollection : IEnumerable<IRepositorySource>
	{
		int Count { get; }
		IRepositorySource this[int nIndex] { get; }
		IRepositorySource Add(string stName, string stRootFolder);
		void Remove(IRepositorySource source);
		void Move(IRepositorySource source, int nNewIndex);
	}

	public interface IVisualizationStylesPreview
	{
		/// <summary>The style shown as preview, or null for none.</summary>
		IVisualizationStyle PreviewStyle { get; set; }

		event EventHandler PreviewStyleChanged;
	}

	public interface IVisualizationStylesRepository
	{
		IRepositorySourceCollection Sources { get; }
		IVisualizationStyle CreateVisualizationStyle(string stFile);
		IVisualizationStyle CreateVisualizationStyle(Stream stream, string stLocation);
		IVisualizationStyleIdentification ParseDisplayName(string stDisplayName);
		IVisualizationStyle InstallVisualizationStyle(IRepositorySource repository, string stFile);
		IVisualizationStyle InstallVisualizationStyle(IRepositorySource repository, Stream stream, string stLocation);
		void UninstallVisualizationStyle(IRepositorySource repository, IVisualizationStyle style);
		void UninstallVisualizationStyle(IRepositorySource repository, string stDisplayName);
		void UninstallVisualizationStyle(IRepositorySource repository, IVisualizationStyleIdentification ident);
		bool CheckConsistency(string stRootfolder, string stReposName, out IEnumerable<string> messages);
		IEnumerable<IVisualizationStyleIdentification> GetAllStyles(IRepositorySource repository);
		IEnumerable<IVisualizationStyleIdentification> GetAllStyles();
		IEnumerable<IVisualizationStyleIdentification> GetAllStyles(string stVendor, string stName, Version version);
		IVisualizationStyle FindStyle(string stDisplayName, out IRepositorySource repository);
		IVisualizationStyle FindStyle(IVisualizationStyleIdentification ident, out IRepositorySource repository);
		IVisualizationStyle FindStyle(string stDisplayName, IRepositorySource repository);
		IVisualizationStyle FindStyle(IVisualizationStyleIdentification ident, IRepositorySource repository);
		IVisualizationStyle FindStyle(string stDisplayName);
		IVisualizationStyle FindStyle(IVisualizationStyleIdentification ident);
		event EventHandler<RepositorySourceAddingEventArgs> RepositorySourceAdding;
		event EventHandler<RepositorySourceEventArgs> RepositorySourceAdded;
		event EventHandler<RepositorySourceRemovingEventArgs> RepositorySourceRemoving;
		event EventHandler<RepositorySourceEventArgs> RepositorySourceRemoved;
		event EventHandler<RepositorySourceMovingEventArgs> RepositorySourceMoving;
		event EventHandler<RepositorySourceMovedEventArgs> RepositorySourceMoved;
		event EventHandler<RepositorySourceStyleInstallationChangingEventArgs> StyleInstalling;
		event EventHandler<RepositorySourceStyleEventArgs> StyleInstalled;
		event EventHandler<RepositorySourceStyleInstallationChangingEventArgs> StyleUninstalling;
		event EventHandler<RepositorySourceStyleEventArgs> StyleUninstalled;
		event EventHandler InstallationChanged;
	}

	public interface IVisualizationStylesRepository2 : IVisualizationStylesRepository
	{
		IVisualizationStylesPreview Preview { get; }
		IVisualizationStyle2 FindStyleUnchecked(string stDisplayName, out IRepositorySource repository);
		IVisualizationStyle2 FindStyleUnchecked(IVisualizationStyleIdentification styleIdent, out IRepositorySource repository);
		IVisualizationStyle2 FindStyleUnchecked(string stDisplayName, IRepositorySource repository);
		IVisualizationStyle2 FindStyleUnchecked(IVisualizationStyleIdentification styleIdent, IRepositorySource repository);
		IVisualizationStyle2 FindStyleUnchecked(IVisualizationStyleIdentification styleIdent);
		IEnumerable<IVisualizationStyleMetaInformation> GetAllStylesUnchecked(IRepositorySource repository);
		IEnumerable<IVisualizationStyleMetaInformation> GetAllStylesUnchecked();
		IEnumerable<IVisualizationStyleMetaInformation> GetAllStylesUnchecked(string stVendor, string stName, Version version);
	}

	/// <summary>
	/// The page a style content control shows first.
	/// </summary>
	public enum StyleContentPageFocus
	{
		None,
		General,
		StyleProperties,
		Localization
	}

	/// <summary>
	/// The contents of one style file as a style content control edits it.
	/// </summary>
	public interface IStyleContentModel
	{
		bool Modified { get; }
		bool ReadOnly { get; }
		string OptionalFilePath { get; }
		event EventHandler ModifiedChanged;

		/// <summary>Writes the style to the file; the file becomes the model's file.</summary>
		void Save(string stFilePath);

		/// <summary>Null when the style is valid, else the text of the first fault.</summary>
		string Validate();
	}

	public interface IStyleContentControl
	{
		Control Control { get; }
		void SetModel(IStyleContentModel model);
		bool CanExecuteStandardCommand(Guid commandGuid);
		void ExecuteStandardCommand(Guid commandGuid);
	}

	public interface IStyleContentControl2 : IStyleContentControl
	{
		void SetInitiallyFocusedPage(StyleContentPageFocus pageFocus);
	}

	#region event args and exceptions

	public class RepositorySourceEventArgs : EventArgs
	{
		public RepositorySourceEventArgs(IRepositorySource source)
		{
			Source = source;
		}

		public IRepositorySource Source { get; }
	}

	/// <summary>Handlers cancel by setting CancelException; the collection throws it.</summary>
	public class RepositorySourceAddingEventArgs : RepositorySourceEventArgs
	{
		public RepositorySourceAddingEventArgs(IRepositorySource source) : base(source) { }

		public Exception CancelException { get; set; }
	}

	public class RepositorySourceRemovingEventArgs : RepositorySourceAddingEventArgs
	{
		public RepositorySourceRemovingEventArgs(IRepositorySource source) : base(source) { }
	}

	public class RepositorySourceMovedEventArgs : RepositorySourceEventArgs
	{
		public RepositorySourceMovedEventArgs(IRepositorySource source, int nOldIndex, int nNewIndex)
			: base(source)
		{
			OldIndex = nOldIndex;
			NewIndex = nNewIndex;
		}

		public int OldIndex { get; }
		public int NewIndex { get; }
	}

	public class RepositorySourceMovingEventArgs : RepositorySourceMovedEventArgs
	{
		public RepositorySourceMovingEventArgs(IRepositorySource source, int nOldIndex, int nNewIndex) : base(source, nOldIndex, nNewIndex) { }

		public Exception CancelException { get; set; }
	}

	public class RepositorySourceStyleEventArgs : RepositorySourceEventArgs
	{
		public RepositorySourceStyleEventArgs(IRepositorySource source, IVisualizationStyle style)
			: base(source)
		{
			Style = style;
		}

		public IVisualizationStyle Style { get; }
	}

	public class RepositorySourceStyleInstallationChangingEventArgs : RepositorySourceStyleEventArgs
	{
		public RepositorySourceStyleInstallationChangingEventArgs(IRepositorySource source, IVisualizationStyle style) : base(source, style) { }

		public Exception CancelException { get; set; }
	}

	public class VisualStylesException : Exception
	{
		public VisualStylesException(string stMessage) : base(stMessage) { }

		public VisualStylesException(string stMessage, Exception inner) : base(stMessage, inner) { }
	}

	public class VisualStylesRepositoryException : VisualStylesException
	{
		public VisualStylesRepositoryException(string stMessage) : base(stMessage) { }
	}

	public class VisualStyleParseException : VisualStylesException
	{
		public VisualStyleParseException(string stMessage) : base(stMessage) { }

		public VisualStyleParseException(string stMessage, Exception inner) : base(stMessage, inner) { }
	}

	#endregion
}
