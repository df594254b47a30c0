using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using System.IO;
using PELTELOR.ElreVia.Core.Object;
using PELTELOR.ElreVia.Utilities;
using System.Windows.Forms;
using System.Collections;

namespace PELTELOR.ElreVia.VisualStyles
{
	/// <summary>
	/// Implementation of the IVisualizationStylesRepository which is registered
	/// as a system interface of this package.
	/// </summary>
	[TypeGuid("{5ABC7198-6AD6-44cf-9798-53ED3172A54A}")]
	[SystemInterface("PELTELOR.ElreVia.VisualStyles.IVisualizationStylesRepository")]
	public class Repository : IVisualizationStylesRepository2, ISystemInstanceRequiresInitialization
	{
		/// <summary>
		/// Errors during start-up cannot be shown modally yet, so the message waits for whichever
		/// of UIReady or ConsoleReady fires first and then unhooks both.
		/// </summary>
		private class UIReadyDelayedErrorMessage
		{
			private string _stMsg;

			private static UIReadyDelayedErrorMessage s_msg;

			public UIReadyDelayedErrorMessage(string st)
			{
				_stMsg = st;
				APEnvironment.Engine.UIReady += new EngineStateHandler(ShowMessage);
				((IEngine7)APEnvironment.Engine).ConsoleReady += new EngineStateHandler(ShowMessage);
				// The static reference keeps this object alive while only the engine events refer
				// to it; ShowMessage clears it after showing the message once.
				s_msg = this;
			}

			private void ShowMessage()
			{
				APEnvironment.MessageService.Error(_stMsg, "VisualStyles_UIReady_Error");
				APEnvironment.Engine.UIReady -= ShowMessage;
				((IEngine7)APEnvironment.Engine).ConsoleReady -= ShowMessage;
				s_msg = null;
			}
		}

		private static Repository s_Singleton;

		// the collection containing all sources
		private RepositorySourceCollection _repSources;

		// preview object
		private StylesPreview _preview;

		// Events
		private WeakMulticastDelegate _ehRepSourceAdding;
		private WeakMulticastDelegate _ehRepSourceAdded;
		private WeakMulticastDelegate _ehRepSourceRemoving;
		private WeakMulticastDelegate _ehRepSourceRemoved;
		private WeakMulticastDelegate _ehRepSourceMoving;
		private WeakMulticastDelegate _ehRepSourceMoved;
		private WeakMulticastDelegate _ehStyleInstalling;
		private WeakMulticastDelegate _ehStyleInstalled;
		private WeakMulticastDelegate _ehStyleUninstalling;
		private WeakMulticastDelegate _ehStyleUninstalled;

		private WeakMulticastDelegate _ehInstallationChanged;

		private static bool s_bUnexpectedExceptionBoxShown;

		/// <summary>
		/// The visualization styles system interface constructor.
		/// </summary>
		public Repository()
		{
			// only one instance 
			if (null != s_Singleton)
				throw new InvalidOperationException("Only one instance of " + typeof(Repository) + " allowed");
			// The static singleton is set once and never cleared, so a second construction in the
			// same process always throws.
			s_Singleton = this;

			_preview = new StylesPreview(this);
		}

		public void OnAllSystemInstancesAvailable()
		{
			// Loading the sources waits for engine initialization, since the options and engine
			// services are read then; until then _repSources is null and queries would fail.
			APEnvironment.Engine.Initialized += new EngineStateHandler(OnEngineInitialized);
		}

		#region IVisualizationStylesRepository2 Members

		/// <summary>
		/// All visualization sources currently available in the style repository. Please refer to <see cref="IRepositorySource"/>/
		/// <see cref="IRepositorySourceCollection"/> for information about reading the sources contents and further details / API for
		/// manipulating the collection.
		/// </summary>
		public IRepositorySourceCollection Sources
		{
			get { return _repSources; }
		}

		/// <summary>
		/// Create a new visualization style object from a .visustyle file. Please refer to <see cref="IVisualizationStyle"/> for
		/// information about the visualization style and it's container classes. 
		/// The style is checked against it's corresponding schema file if it is located in a repository source. So no special steps
		/// have to be done to check if the loaded style complies with the schema file. The creation will fail in case of errors in the checking. 
		/// </summary>
		/// <param name="stFile">full path of the .visustyle file to load</param>
		/// <returns>a new IVisualizationStyle object or null if parsing the file could not be successfuly completed.</returns>
		/// <exception cref="VisualStyleSchemaValidationException">The schema compliance check failed.</exception>
		/// <exception cref="VisualStyleParseException">The loaded file didn't comply with the syntax and semantics of the .visustyle file format</exception>
		public IVisualizationStyle CreateVisualizationStyle(string stFile)
		{
			if (stFile == null)
				throw new ArgumentNullException("stFile");

			return StylesParser.ParseFile(stFile, true);
		}

		/// <summary>
		/// Create a visualization style from the given stream. No checks to the corresponding schema file or the integrity of including other structures like embedded files
		/// are done for such styles. They are treated as "partial" visualisation styles. The object returned cannot be installed in the repository itself.
		/// This method is useful to create styles from alternative locations other than the predefined visualization style repository structures. I.e. one can operate
		/// on a .zip file and read the contained .visustyle file using the "partial" visualization style technique and instead of using an extracted place use
		/// the .zip file as the source of the style.
		/// </summary>
		/// <param name="stream">the stream to read the xml file from.</param>
		/// <param name="stLocation">the location used to identify the base style. Required for embedded files (Loading an <see cref="IImage"/> successfully needs a location)
		/// and for the determination of the base style. Must <b>not</b> be null. Must be a filesystem path as of now. Optional usage of the extension .visustyle is added internal. 
		/// See <see cref="RelativeLocation"/> for more information.</param>
		/// <returns>the visualization style object.</returns>
		/// <exception cref="VisualStyleParseException">The loaded file didn't comply with the syntax and semantics of the .visustyle file format</exception>
		public IVisualizationStyle CreateVisualizationStyle(Stream stream, string stLocation)
		{
			if (null == stream)
				throw new ArgumentNullException("stream");
			if (null == stLocation)
				throw new ArgumentNullException("stLocation");

			return CreateVisualizationStyleIntern(stream, stLocation);
		}

		/// <summary>
		/// Will try to parse the given display name and returns an <see cref="IVisualizationStyleIdentification"/> in case of success.
		/// In case of failure in will return <b>null</b> and no exception.
		/// The visualization styles display names look like vendor::name::version.
		/// </summary>
		/// <param name="stDisplayName">The name to parse</param>
		/// <returns>The created <see cref="IVisualizationStyleIdentification"/></returns>
		public IVisualizationStyleIdentification ParseDisplayName(string stDisplayName)
		{
			if (stDisplayName == null)
				throw new ArgumentNullException("stDisplayName");

			IVisualizationStyleIdentification ident;
			// A failed parse leaves ident null and no exception is thrown, unlike
			// CheckedParseDisplayName.
			DisplayNameHelper.TryParseDisplayName(stDisplayName, out ident);
			return ident;
		}

		/// <summary>
		/// Use this method to add new visualization styles to the repository. 
		/// The file located at <paramref name="stFile"/> must refer to an .visustyle file and the folder containing it must
		/// also contain an according schema file. This is checked in <see cref="VisualizationStyle.CreatePlainStyle(XmlValidatingReader)"/>.
		/// </summary>
		/// <param name="repository">the source in which the style shall be stored.</param>
		/// <param name="stFile">the .visustyle file to copy into the repository (copies are made to a correct subdirectory and back up copies are made of the loaded .visustyle)</param>
		/// <returns>the created <see cref="IVisualizationStyle"/> instance. Same instance as <see cref="CreateVisualizationStyle(string)"/> with that <paramref name="stFile"/> returns.</returns>
		public IVisualizationStyle InstallVisualizationStyle(IRepositorySource repository, string stFile)
		{
			if (null == repository)
				throw new ArgumentNullException("repository");

			// The auth stream is disposed right after the install so no control files are left
			// behind; the directory of stFile becomes the location used for embedded files and
			// base style lookup.
			using (AuthFileStream afs = AuthFile.OpenRead(stFile))	// otherwise control files left over in AppData!
				return InstallVisualizationStyle(repository, afs, Path.GetDirectoryName(stFile));
		}

		/// <summary>
		/// Same as <see cref="InstallVisualizationStyle(IRepositorySource, string)"/> except that the visualization style
		/// file is read from a stream (that is seekable for maintainence checks). Please refer to
		/// <see cref="CreateVisualizationStyle(Stream, string)"/> for further information.
		/// </summary>
		/// <param name="repository">the source in which the style shall be stored</param>
		/// <param name="stream">the stream to copy from</param>
		/// <param name="stLocation">the location to treat as being the real location of the style.</param>
		/// <returns>the created <see cref="IVisualizationStyle"/> instance. Same instance as <see cref="CreateVisualizationStyle(Stream, string)"/> with the same parameters returns.</returns>
		public IVisualizationStyle InstallVisualizationStyle(IRepositorySource repository, Stream stream, string stLocation)
		{
			// parameter validity checks
			RepositorySource reposCast = CheckedCastRepository(repository);

			if (stream == null)
				throw new ArgumentNullException("stream");
			if (!stream.CanRead || !stream.CanSeek)
				throw new ArgumentException("stream", "A readable stream that can be seeked to the start position is necessary");
			if (stLocation == null)
				throw new ArgumentNullException("stLocation");

			// always seek to the beginning (makes testing and usage easier tho)
			stream.Seek(0, SeekOrigin.Begin);

			// create the style without base styles
			VisualizationStyle newStyle = CreateVisualizationStyleIntern(stream, stLocation);

			// Handlers may cancel by setting CancelException, which is thrown here before anything
			// is written, so a cancelled install leaves the source unchanged.
			RaiseStyleInstalling(repository, newStyle);

			// save
			reposCast.Install(newStyle, stream, stLocation);

			// create the complete style and return the new readonly style
			IVisualizationStyle2 newReadOnlyStyle = this.FindStyleUnchecked(newStyle.Identification, repository);

			RaiseStyleInstalled(repository, newReadOnlyStyle);

			return newReadOnlyStyle;
		}

		/// <summary>
		/// Uninstall an installed style from the repository.
		/// </summary>
		/// <param name="repository">The repository in which the style is currently installed.</param>
		/// <param name="style">The style to uninstall.</param>
		public void UninstallVisualizationStyle(IRepositorySource repository, IVisualizationStyle style)
		{
			// parameter validity checks
			CheckedCastRepository(repository);
			if (style == null)
				throw new ArgumentNullException("style");
			if (style.Identification == null)
				throw new ArgumentException("style", "Identification missing");

			this.UninstallVisualizationStyle(repository, style.Identification);
		}

		/// <summary>
		/// Uninstall an installed style from the repository.
		/// </summary>
		/// <param name="repository">The repository in which the style is currently installed.</param>
		/// <param name="stDisplayName">The display name identifying the style to uninstall.</param>
		public void UninstallVisualizationStyle(IRepositorySource repository, string stDisplayName)
		{
			IVisualizationStyleIdentification ident = CheckedParseDisplayName(stDisplayName);
			this.UninstallVisualizationStyle(repository, ident);
		}

		/// <summary>
		/// Uninstall an installed style from the repository.
		/// </summary>
		/// <param name="repository">The repository in which the style is currently installed.</param>
		/// <param name="ident">The identifying the style to uninstall.</param>
		public void UninstallVisualizationStyle(IRepositorySource repository, IVisualizationStyleIdentification ident)
		{
			// parameter validity checks
			RepositorySource reposCast = CheckedCastRepository(repository);
			if (ident == null)
				throw new ArgumentNullException("ident");

			// search the style
			IVisualizationStyle style = reposCast.FindStyleByIdentUnchecked(ident);
			// Uninstalling a style that is not in this source is a no-op and raises no events.
			if (null == style)
				// not found, silently ignore
				return;

			// StyleUninstalling may throw its CancelException, which stops the uninstall before
			// the files are deleted.
			RaiseStyleUninstalling(repository, style);
			// delete the style
			reposCast.Uninstall(style.Identification);
			RaiseStyleUninstalled(repository, style);
		}
		#region Consistency CheckIsStringFromResourceDebug methods
		/// <summary>
		/// Checks the object in repository at stRootFolder against the objects located in the repository source stReposName located in the visualization style system repository.
		/// This is a "checksum" only. We do not return all individual differences found. The method returns true if the objects in the given root folder are "equal" to those
		/// repository sources. It returns false if they are not equal.
		/// </summary>
		/// <param name="stRootfolder">The root folder of the check.</param>
		/// <param name="stReposName">The name of the repository source to check against stRootFolder. It must be in the visualization styles repository source default location.
		/// The <paramref name="stRootfolder"/> parameter and <paramref name="stReposName"/> parameter must either both be null or in the other case must no be null 
		/// and refer to existing object so comparing is possible.</param>
		/// <param name="messages">A list of messages explaining the differences. The list is not null (even if it is empty). The messages start with the 
		/// relative location starting at stRootFolder where the difference was found (e.g. VisusTyle\system.visustyle.</param>
		/// <returns>true if an error has been encountered. See also <paramref name="messages"/>. When false is returned the contents of the repository source
		/// stReposName are equal to those in stRootFolder, true is returned if there are differences.</returns>
		public bool CheckConsistency(string stRootfolder, string stReposName, out IEnumerable<string> messages)
		{
			RepositoryConsistencyChecker checker = new RepositoryConsistencyChecker(stRootfolder, stReposName);
			return checker.Check(out messages);
		}
		#endregion

		#region queries for one repository at a time

		/// <summary>
		/// Retrieves all styles that are part of a repository. The repository may be browsed to retrieve information upon base styles and compatible styles etc.		
		/// </summary>
		/// <param name="repository">the repository to inspect.</param>
		/// <returns>an enumeration of styles. The styles are immutable so no modifications can be done to them.</returns>
		/// <remarks>Partial styles are not returned in the collection.
		/// The style returned may not be instantiable by the user, because it inherits from an style that does not exist or it is a partial style. 
		/// Use <see cref="IRepositorySource.GetStylesMetaInformation"/> for such style anyway (and <see cref="IVisualizationStyleMetaInformation.IsPartialStyle"/> to find out which
		/// styles are partial styles.
		/// 
		/// See class applicationdesign description for Visualization styles for a detailed description.</remarks>
		/// <seealso cref="GetAllStyles()"/>
		public IEnumerable<IVisualizationStyleIdentification> GetAllStyles(IRepositorySource repository)
		{
			return this.GetAllStylesFilterStylesForUsable(repository);
		}

		#endregion
		#region queries for all styles at once
		/// <summary>
		/// Retrieves all styles that are part of a repository, across repositories. The style contains obly the information for finding them.
		/// If two repositories contain a style with the same displayname it is treated as one style.
		/// </summary>
		/// <returns>an enumeration of style identifications</returns>
		/// <remarks>Partial styles are not returned in the collection.
		/// The style returned may not be instantiable by the user, because it inherits from an style that does not exist or it is a partial style. 
		/// 
		/// See class applicationdesign description for Visualization styles for a detailed description.</remarks>
		/// <seealso cref="GetAllStyles(IRepositorySource)"/>
		/// <seealso cref="FindStyle(string)"/>
		public IEnumerable<IVisualizationStyleIdentification> GetAllStyles()
		{
			IEnumerable<IVisualizationStyleIdentification> allStyles = GetAllStylesFromAllRepositories<IVisualizationStyleIdentification>(GetAllStyles, s => s.DisplayName);
			return allStyles;
		}

		/// <summary>
		/// Retrieves all styles that are part of a repository, across repositories. The style contains obly the information for finding them.
		/// If two repositories contain a style with the same displayname it is treated as one style.
		/// All arguments may be null which means they're wildcard matches. If all are null the result is the same as <see cref="GetAllStyles()"/>.
		/// </summary>
		/// <param name="stVendor">the vendor of the styles which should optionally be filtered or null for wildcard match.</param>
		/// <param name="stName">the name of the styles which should optionally be filtered or null for wildcard match.</param>
		/// <param name="version">the version of the styles which should optionally be filtered or null for wildcard match.</param>
		/// <returns>an enumeration of style identifications</returns>
		/// <remarks>Partial styles are not returned in the collection.
		/// The style returned may not be instantiable by the user, because it inherits from an style that does not exist or it is a partial style. 
		/// 
		/// See class applicationdesign description for Visualization styles for a detailed description.</remarks>
		/// <seealso cref="GetAllStyles(IRepositorySource)"/>
		/// <seealso cref="FindStyle(string)"/>
		public IEnumerable<IVisualizationStyleIdentification> GetAllStyles(string stVendor, string stName, Version version)
		{
			return GetAllStylesFromAllRepositoriesFiltered<IVisualizationStyleIdentification>(stVendor, stName, version, GetAllStyles, ident => ident);
		}

		#endregion
		#region FindStyle* / GetStyle

		/// <summary>
		/// Finds a style given the displayname of the style. The repository actually containing the style is also available via an out param.
		/// In case no such style exist null is returned.
		/// Partial styles are not retrieved in that method.
		/// </summary>
		/// <param name="stDisplayName">the displayname of the style to retrieve.</param>
		/// <param name="repository">the repository actually containing the style.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle FindStyle(string stDisplayName, out IRepositorySource repository)
		{
			return this.UsableStyleFromUncheckedIf(FindStyleUnchecked(stDisplayName, out repository), repository);
		}

		/// <summary>
		/// Finds a style given the identifier of the style. The repository actually containing the style is also available via an out param.
		/// In case no such style exist null is returned.
		/// Partial styles are not retrieved in that method.
		/// </summary>
		/// <param name="ident">the identifier of the style to retrieve.</param>
		/// <param name="repository">the repository actually containing the style.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle FindStyle(IVisualizationStyleIdentification ident, out IRepositorySource repository)
		{
			return this.UsableStyleFromUncheckedIf(FindStyleUnchecked(ident, out repository), repository);
		}
		


		/// <summary>
		/// Finds a style given the displayname of the style. The repository to search the style in may also be specified.
		/// In case no such style exist null is returned.
		/// Partial styles are not retrieved in that method.
		/// </summary>
		/// <param name="stDisplayName">the displayname of the style to retrieve.</param>
		/// <param name="repository">the repository actually containing the style.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle FindStyle(string stDisplayName, IRepositorySource repository)
		{
			return this.UsableStyleFromUncheckedIf(this.FindStyleUnchecked(stDisplayName, repository), repository);
		}

		/// <summary>
		/// Finds a style given the identifier of the style. The repository to search the style in may also be specified.
		/// In case no such style exist null is returned.
		/// Partial styles are not retrieved in that method.
		/// </summary>
		/// <param name="ident">the identifier of the style to retrieve.</param>
		/// <param name="repository">the repository actually containing the style.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle FindStyle(IVisualizationStyleIdentification ident, IRepositorySource repository)
		{
			return this.UsableStyleFromUncheckedIf(this.FindStyleUnchecked(ident, repository), repository);
		}

		/// <summary>
		/// Finds a style given the displayname of the style.
		/// In case no such style exist null is returned.
		/// Partial styles are not retrieved in that method.
		/// </summary>
		/// <param name="stDisplayName">the displayname of the style to retrieve.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle FindStyle(string stDisplayName)
		{
			IVisualizationStyleIdentification ident = CheckedParseDisplayName(stDisplayName);
			return FindStyle(ident);
		}

		/// <summary>
		/// Finds a style given the identifier of the style.
		/// In case no such style exist null is returned.
		/// Partial styles are not retrieved in that method.
		/// </summary>
		/// <param name="ident">the identifier of the style to retrieve.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle FindStyle(IVisualizationStyleIdentification ident)
		{
			IRepositorySource repos;
			return this.FindStyle(ident, out repos);
		}
		#endregion
		#endregion
		#region events
		/// <summary>
		/// Occurs when a new repository source is about to be added.
		/// </summary>
		public event EventHandler<RepositorySourceAddingEventArgs> RepositorySourceAdding
		{
			add { _ehRepSourceAdding = WeakMulticastDelegate.CombineUnique(_ehRepSourceAdding, value); }
			remove { _ehRepSourceAdding = WeakMulticastDelegate.Remove(_ehRepSourceAdding, value); }
		}

		/// <summary>
		/// Occurs when a new repository source has been added.
		/// </summary>
		public event EventHandler<RepositorySourceEventArgs> RepositorySourceAdded
		{
			add { _ehRepSourceAdded = WeakMulticastDelegate.CombineUnique(_ehRepSourceAdded, value); }
			remove { _ehRepSourceAdded = WeakMulticastDelegate.Remove(_ehRepSourceAdded, value); }
		}

		/// <summary>
		/// Occurs when a repository source is about to be removed.
		/// </summary>
		public event EventHandler<RepositorySourceRemovingEventArgs> RepositorySourceRemoving
		{
			add { _ehRepSourceRemoving = WeakMulticastDelegate.CombineUnique(_ehRepSourceRemoving, value); }
			remove { _ehRepSourceRemoving = WeakMulticastDelegate.Remove(_ehRepSourceRemoving, value); }
		}

		/// <summary>
		/// Occurs when a repository source has been removed.
		/// </summary>
		public event EventHandler<RepositorySourceEventArgs> RepositorySourceRemoved
		{
			add { _ehRepSourceRemoved = WeakMulticastDelegate.CombineUnique(_ehRepSourceRemoved, value); }
			remove { _ehRepSourceRemoved = WeakMulticastDelegate.Remove(_ehRepSourceRemoved, value); }
		}


		/// <summary>
		/// Occurs when the order/position of a repository source is about to change.
		/// </summary>
		public event EventHandler<RepositorySourceMovingEventArgs> RepositorySourceMoving
		{
			add { _ehRepSourceMoving = WeakMulticastDelegate.CombineUnique(_ehRepSourceMoving, value); }
			remove { _ehRepSourceMoving = WeakMulticastDelegate.Remove(_ehRepSourceMoving, value); }
		}

		/// <summary>
		/// Occurs when the order/position of a repository source has changed.
		/// </summary>
		public event EventHandler<RepositorySourceMovedEventArgs> RepositorySourceMoved
		{
			add { _ehRepSourceMoved = WeakMulticastDelegate.CombineUnique(_ehRepSourceMoved, value); }
			remove { _ehRepSourceMoved = WeakMulticastDelegate.Remove(_ehRepSourceMoved, value); }
		}


		/// <summary>
		/// Occurs when a ne style is about to get installed.
		/// </summary>
		public event EventHandler<RepositorySourceStyleInstallationChangingEventArgs> StyleInstalling
		{
			add { _ehStyleInstalling = WeakMulticastDelegate.CombineUnique(_ehStyleInstalling, value); }
			remove { _ehStyleInstalling = WeakMulticastDelegate.Remove(_ehStyleInstalling, value); }
		}

		/// <summary>
		/// Occurs when a new style has been installed.
		/// </summary>
		public event EventHandler<RepositorySourceStyleEventArgs> StyleInstalled
		{
			add { _ehStyleInstalled = WeakMulticastDelegate.CombineUnique(_ehStyleInstalled, value); }
			remove { _ehStyleInstalled = WeakMulticastDelegate.Remove(_ehStyleInstalled, value); }
		}

		/// <summary>
		/// Occurs when a style is about to get removed from the repository source.
		/// </summary>
		public event EventHandler<RepositorySourceStyleInstallationChangingEventArgs> StyleUninstalling
		{
			add { _ehStyleUninstalling = WeakMulticastDelegate.CombineUnique(_ehStyleUninstalling, value); }
			remove { _ehStyleUninstalling = WeakMulticastDelegate.Remove(_ehStyleUninstalling, value); }
		}
		/// <summary>
		/// Occurs when a style has been removed from the repository source.
		/// </summary>
		public event EventHandler<RepositorySourceStyleEventArgs> StyleUninstalled
		{
			add { _ehStyleUninstalled = WeakMulticastDelegate.CombineUnique(_ehStyleUninstalled, value); }
			remove { _ehStyleUninstalled = WeakMulticastDelegate.Remove(_ehStyleUninstalled, value); }
		}

		/// <summary>
		/// Occurs when the installation of styles or repository sources changes (the repository sources themselves are excluded from this event).
		/// In fact this happens when a style is installed, when a style is uninstalled, when a repository source is added, when a repository source
		/// is removed and when the order of the repositories is changed.
		/// </summary>
		/// <remarks>
		/// For a checked node hierarchy an implementation may use this event to resolve base styles for all styles within an update.
		/// </remarks>
		public event EventHandler InstallationChanged
		{
			add { _ehInstallationChanged = WeakMulticastDelegate.CombineUnique(_ehInstallationChanged, value); }
			remove { _ehInstallationChanged = WeakMulticastDelegate.Remove(_ehInstallationChanged, value); }
		}
		#endregion

		#region unchecked queries
		#region unchecked FindStyle

		/// <summary>
		/// Finds a style given the displayname of the style. The repository actually containing the style is also available via an out param.
		/// In case no such style exist null is returned.
		/// This version returns also partial styles.
		/// </summary>
		/// <param name="stDisplayName">the displayname of the style to retrieve.</param>
		/// <param name="repository">the repository actually containing the style.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle2 FindStyleUnchecked(string stDisplayName, out IRepositorySource repository)
		{
			IVisualizationStyleIdentification ident = CheckedParseDisplayName(stDisplayName);
			return FindStyleUnchecked(ident, out repository);
		}

		/// <summary>
		/// Finds a style given the identifier of the style. The repository actually containing the style is also available via an out param.
		/// In case no such style exist null is returned.
		/// This version returns also partial styles.
		/// </summary>
		/// <param name="styleIdent">the identifier of the style to retrieve.</param>
		/// <param name="repository">the repository actually containing the style.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle2 FindStyleUnchecked(IVisualizationStyleIdentification styleIdent, out IRepositorySource repository)
		{
			if (styleIdent == null)
				throw new ArgumentNullException("styleIdent");

			// check each repository in order
			foreach (RepositorySource source in _repSources._Sources)
			{
				VisualizationStyle style = source.FindStyleByIdentUnchecked(styleIdent);
				if (null != style)
				{
					repository = source;
					return style;
				}
			}

			// no repository contains the style
			repository = null;
			return null;
		}

		/// <summary>
		/// Finds a style given the displayname of the style. The repository to search the style in may also be specified.
		/// In case no such style exist null is returned.
		/// This version parses also partial styles.
		/// </summary>
		/// <param name="stDisplayName">the displayname of the style to retrieve.</param>
		/// <param name="repository">the repository actually containing the style.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle2 FindStyleUnchecked(string stDisplayName, IRepositorySource repository)
		{
			IVisualizationStyleIdentification ident = CheckedParseDisplayName(stDisplayName);
			return FindStyleUnchecked(ident, repository);
		}

		/// <summary>
		/// Finds a style given the identifier of the style. The repository to search the style in may also be specified.
		/// In case no such style exist null is returned.
		/// This version parses also partial styles.
		/// </summary>
		/// <param name="styleIdent">the identifier of the style to retrieve.</param>
		/// <param name="repository">the repository actually containing the style.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle2 FindStyleUnchecked(IVisualizationStyleIdentification styleIdent, IRepositorySource repository)
		{
			if (styleIdent == null)
				throw new ArgumentNullException("ident");

			RepositorySource reposCast = CheckedCastRepository(repository);
			return reposCast.FindStyleByIdentUnchecked(styleIdent);
		}

		/// <summary>
		/// Finds a style given the identifier of the style.
		/// In case no such style exist null is returned.
		/// This version parses also partial styles.
		/// </summary>
		/// <param name="styleIdent">the identifier of the style to retrieve.</param>
		/// <returns>the style or null if no such style exists.</returns>
		public IVisualizationStyle2 FindStyleUnchecked(IVisualizationStyleIdentification styleIdent)
		{
			IRepositorySource repos;
			return this.FindStyleUnchecked(styleIdent, out repos);
		}
		#endregion

		#region unchecked GetMetaInformation*
		/// <summary>
		/// Returns information about all styles in the given repository source. This version also returns partial styles.
		/// </summary>
		/// <param name="repository">the repository to read the style meta information from.</param>
		/// <returns>an enumeration of the meta information of the styles.</returns>
		/// <remarks>Use the <see cref="IVisualizationStyleMetaInformation.IsPartialStyle"/> to filter out partial styles.</remarks>
		public IEnumerable<IVisualizationStyleMetaInformation> GetAllStylesUnchecked(IRepositorySource repository)
		{
			return CheckedCastRepository(repository).GetAllStylesUncheckedMeta();
		}

		/// <summary>
		/// Retrieves all styles that are part of a repository, across repositories. The style contains obly the information for finding them.
		/// If two repositories contain a style with the same displayname it is treated as one style.
		/// This version also returns partial styles.
		/// </summary>
		/// <returns>an enumeration of style identifications</returns>
		/// <remarks>See class applicationdesign description for Visualization styles for a detailed description.</remarks>
		/// <seealso cref="GetAllStylesUnchecked(IRepositorySource)"/>
		public IEnumerable<IVisualizationStyleMetaInformation> GetAllStylesUnchecked()
		{
			return GetAllStylesFromAllRepositories<IVisualizationStyleMetaInformation>(GetAllStylesUnchecked, meta => meta.Identification.DisplayName);
		}

		/// <summary>
		/// Retrieves all styles that are part of a repository, across repositories. The style contains obly the information for finding them.
		/// If two repositories contain a style with the same displayname it is treated as one style.
		/// All arguments may be null which means they're wildcard matches. If all are null the result is the same as <see cref="GetAllStylesUnchecked()"/>.
		/// This version also returns partial styles.
		/// </summary>
		/// <param name="stVendor">the vendor of the styles which should optionally be filtered or null for wildcard match.</param>
		/// <param name="stName">the name of the styles which should optionally be filtered or null for wildcard match.</param>
		/// <param name="version">the version of the styles which should optionally be filtered or null for wildcard match.</param>
		/// <returns>an enumeration of style identifications</returns>
		/// <remarks>See class applicationdesign description for Visualization styles for a detailed description.</remarks>
		/// <seealso cref="GetAllStylesUnchecked(IRepositorySource)"/>
		public IEnumerable<IVisualizationStyleMetaInformation> GetAllStylesUnchecked(string stVendor, string stName, Version version)
		{
			return GetAllStylesFromAllRepositoriesFiltered<IVisualizationStyleMetaInformation>(stVendor, stName, version, GetAllStylesUnchecked, meta => meta.Identification);
		}

		#endregion

		#endregion

		#region IVisualizationStylesRepository2 Members


		public IVisualizationStylesPreview Preview
		{
			get { return _preview; }
		}

		#endregion

		/// <summary>
		/// Gets the singleton for internal access.
		/// </summary>
		internal static Repository Singleton
		{
			get { return s_Singleton; }
		}

		#region private functions


		/// <summary>
		/// Creates a visualization style from a stream.
		/// </summary>
		/// <param name="stream">the stream to create the style from.</param>
		/// <param name="stLocation">a location to use for identifying the filenames of any external resources like images.</param>
		/// <returns>the created visualization style or null if it couldn't be created.</returns>
		private VisualizationStyle CreateVisualizationStyleIntern(Stream stream, string stLocation)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			if (stLocation == null)
				throw new ArgumentNullException("stLocation");

			StylesParser parser = new StylesParser(stream, stLocation, true);

			return parser.ParseStyle();
		}

		#region private query methods based on repositories

		/// <summary>
		/// 	Fetches everything before the initial fetch is done. This prevents causing displayname changes at
		/// 	the public methods (those that return IVisualizationStyle2)
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="stylesFromRepos"></param>
		/// <returns></returns>
		private IEnumerable<T> GetAllStylesFromAllRepositories<T>(GetAllStylesDelegate<T> stylesFromRepos, RetrieveDisplayNameDelegate<T> displayName)
		{
			Dictionary<string, T> allStyles = new Dictionary<string, T>();

			// browse all sources for getting distinct styles
			foreach (IRepositorySource source in _repSources)
				foreach (T style in stylesFromRepos(source))
				{
					// The first source in collection order wins for a display name; later sources
					// with the same display name are skipped, so source order decides which style
					// is returned.
					if (!allStyles.ContainsKey(displayName(style)))
					{
						allStyles.Add(displayName(style), style);
					}
				}

			// allstyles is filtered later on with least reduced complexity filter for the displayname string
			return allStyles.Values;
		}

		/// <summary>
		/// Runs lazily: the filter is applied only while the caller enumerates, over the merged
		/// list of all sources.
		/// </summary>
		private IEnumerable<T> GetAllStylesFromAllRepositoriesFiltered<T>(string stVendor, string stName, Version version, GetAllStylesGlobalDelegate<T> getAllStyles, RetrieveIdentDelegate<T> getIdent)
		{
			foreach (T style in getAllStyles())
			{
				var styleIdent = getIdent(style);
				// A null filter argument matches anything; otherwise values must be exactly equal,
				// e.g. vendor "A" does not match "a".
				if (stVendor != null && styleIdent.Company != stVendor)
					continue;
				if (stName != null && styleIdent.Name != stName)
					continue;
				if (version != null && styleIdent.Version != version)
					continue;
				yield return style;
			}
		}

		private IEnumerable<IVisualizationStyleIdentification> GetAllStylesFilterStylesForUsable(IRepositorySource repos)
		{
			IEnumerable<IVisualizationStyleMetaInformation> styles = this.GetAllStylesUnchecked(repos);
			Dictionary<string, IVisualizationStyleMetaInformation> allStyles = new Dictionary<string, IVisualizationStyleMetaInformation>();

			try
			{
				// Add throws on a duplicate display name within one source; the dictionary then
				// holds only the entries read before the duplicate, and later hierarchy checks run
				// against that partial map.
				foreach (IVisualizationStyleMetaInformation metaInfo in styles)
					allStyles.Add(metaInfo.Identification.DisplayName, metaInfo);
			}
			catch (Exception ex)
			{
				// The error box is shown once per process, since this query runs often and a
				// broken source would otherwise pop it up on every call.
				if (!s_bUnexpectedExceptionBoxShown)
				{
					APEnvironment.MessageService.Error("Internal error, inconsistent visualization style repository. Please check the messages of the according repository dialog:\n" + ex.Message, "VisualStylesRepo_GetAllStylesFilterStylesForUsable");
					s_bUnexpectedExceptionBoxShown = true;
				}
			}

			// Styles is enumerated a second time here, so the source's enumeration must be
			// repeatable.
			foreach (IVisualizationStyleMetaInformation metaInfo in styles)
			{
				// filter partial styles
				if (metaInfo.IsPartialStyle)
					continue;

				// check recursion, etc...
				if (null != metaInfo.BaseStyleDisplayName)
					if (!HasValidStyleHierarchy(metaInfo, allStyles))
						continue;

				yield return metaInfo.Identification;
			}
		}

		#endregion

		private bool HasValidStyleHierarchy(IVisualizationStyleMetaInformation styleMeta, Dictionary<string, IVisualizationStyleMetaInformation> allStyles)
		{
			StylesRecursionChecker<IVisualizationStyleMetaInformation> checker = new StylesRecursionChecker<IVisualizationStyleMetaInformation>(new StylesRecursionMetaAndDictionaryAdapter(allStyles));
			bool out_bWasHierarchyComplete;
			bool out_bHasErrors = checker.CausesRecursions(styleMeta, out out_bWasHierarchyComplete);

			// A style is usable only when no recursion was found and every base style along the
			// chain was present in allStyles.
			return !out_bHasErrors && out_bWasHierarchyComplete;
		}

		private IVisualizationStyle UsableStyleFromUncheckedIf(IVisualizationStyle style, IRepositorySource src)
		{
			if (null == style)
				return null;

			// cannot install partial styles
			VisualizationStyle toTestCast = style as VisualizationStyle;
			// A style that is not a VisualizationStyle gives a null cast here and throws; styles
			// from the sources are expected to be that type.
			if (toTestCast.IsPartialStyle)
				return null;

			// must have a complete hierarchy, as we also involve stuff that's installed in one of the repositories
			toTestCast.ResolveBaseStyles(src);
			if (BaseStyleResolutionInfo.Success != toTestCast.BaseStyleInfo.State)
				return null;

			return toTestCast;
		}

		#region helper looking/casting methods

		private IVisualizationStyleIdentification CheckedParseDisplayName(string stDisplayName)
		{
			if (null == stDisplayName)
				throw new ArgumentNullException("stDisplayName");

			IVisualizationStyleIdentification ident;
			if (!DisplayNameHelper.TryParseDisplayName(stDisplayName, out ident))
				throw new VisualStylesRepositoryException("Invalid syntax for a displayname: " + stDisplayName);

			return ident;
		}

		private RepositorySource CheckedCastRepository(IRepositorySource repository)
		{
			if (null == repository)
				throw new ArgumentNullException("repository");

			RepositorySource reposCast = repository as RepositorySource;
			// Types other than RepositorySource are rejected, because the internal install and
			// lookup methods exist only on that class.
			if (!(repository is RepositorySource))
				throw new ArgumentException("repository", "Unexpected type");

			return reposCast;
		}

		#endregion helper looking/casting methods

		#region member related methods

		private void OnEngineInitialized()
		{
			// The handler unhooks itself first so initialization runs only once even if the engine
			// raises Initialized again.
			APEnvironment.Engine.Initialized -= OnEngineInitialized;
			Initialize();
		}

		/// <summary>
		/// Synchronize objects (like error handling / resolving of system interfaces) and resource management.
		/// </summary>
		private void Initialize()
		{
			try
			{
				// load the options
				InitReadFromOptions();
			}
			catch (Exception ex)
			{
				// delay until UI is ready to make it modal
				new UIReadyDelayedErrorMessage(String.Format(Resources.Strings.ExceptionDuringRepositoryInit, ex.Message));
			}
		}

		/// <summary>
		/// Reads the repository locations from the options and
		/// registers for event notifications.
		/// </summary>
		private void InitReadFromOptions()
		{
			try
			{
				// remove notifications
				DetachFromSourcesCollection();

				_repSources = OptionsHelper.LoadRepositorySources();

				// if we don't have locations (none on the list) just take the system repository
				if (null == _repSources || 0 == _repSources.Count)
				{
					// An empty or missing option list falls back to a collection holding only the
					// system repository.
					_repSources = RepositorySourceCollection.SourcesWithSystemRepository;
				}

				// assure that the system repository is on the list
				_repSources.AssureSystemRepository();
			}
			catch
			{
				// if something went wrong do not have notifications
				_repSources = new RepositorySourceCollection();
				throw;
			}

			// add notifications
			AttachToSourcesCollection();
		}

		/// <summary>
		/// Store the options in case they changed.
		/// </summary>
		private void StoreOptions()
		{
			OptionsHelper.StoreRepositorySources(_repSources);
		}

		/// <summary>
		/// Add notifications.
		/// </summary>
		private void AttachToSourcesCollection()
		{
			_repSources.RepositorySourceAdding += OnRepositorySourceAdding;
			_repSources.RepositorySourceAdded += OnRepositorySourceAdded;
			_repSources.RepositorySourceRemoving += OnRepositorySourceRemoving;
			_repSources.RepositorySourceRemoved += OnRepositorySourceRemoved;
			_repSources.RepositorySourceMoving += OnRepositorySourceMoving;
			_repSources.RepositorySourceMoved += OnRepositorySourceMoved;
		}

		/// <summary>
		/// Remove notifications.
		/// </summary>
		private void DetachFromSourcesCollection()
		{
			if (null != _repSources)
			{
				_repSources.RepositorySourceAdding -= OnRepositorySourceAdding;
				_repSources.RepositorySourceAdded -= OnRepositorySourceAdded;
				_repSources.RepositorySourceRemoving -= OnRepositorySourceRemoving;
				_repSources.RepositorySourceRemoved -= OnRepositorySourceRemoved;
				_repSources.RepositorySourceMoving -= OnRepositorySourceMoving;
				_repSources.RepositorySourceMoved -= OnRepositorySourceMoved;
			}
		}

		/// <summary>
		/// Handler for <see cref="RepositorySourceCollection.RepositorySourceAdded"/>. Stores the repository locations to the options.
		/// </summary>
		/// <param name="sender">the collection</param>
		/// <param name="e">parameters for the parameters to be added</param>
		private void OnRepositorySourceAdded(object sender, RepositorySourceEventArgs e)
		{
			// store options
			StoreOptions();

			// notify
			if (null != _ehRepSourceAdded)
				_ehRepSourceAdded.Invoke(new object[] { sender, e });

			RaiseInstallationChanged();
		}

		/// <summary>
		/// Handler for <see cref="RepositorySourceCollection.RepositorySourceRemoved"/>. Stores the repository locations to the options.
		/// </summary>
		/// <param name="sender">the collection</param>
		/// <param name="e">parameters for the parameters to be removed</param>
		private void OnRepositorySourceRemoved(object sender, RepositorySourceEventArgs e)
		{
			// store options
			StoreOptions();

			// notify
			if (null != _ehRepSourceRemoved)
				_ehRepSourceRemoved.Invoke(new object[] { sender, e });

			RaiseInstallationChanged();
		}

		/// <summary>
		/// Handler for <see cref="RepositorySourceCollection.RepositorySourceMoved"/>. Stores the repository locations to the options.
		/// </summary>
		/// <param name="sender">the collection</param>
		/// <param name="e">parameters for the parameters to be moved</param>
		private void OnRepositorySourceMoved(object sender, RepositorySourceMovedEventArgs e)
		{
			// store options
			StoreOptions();

			// notify
			if (null != _ehRepSourceMoved)
				_ehRepSourceMoved.Invoke(new object[] { sender, e });

			RaiseInstallationChanged();
		}

		/// <summary>
		/// Handler for <see cref="RepositorySourceCollection.RepositorySourceAdding"/>.
		/// </summary>
		/// <param name="sender">the collection</param>
		/// <param name="e">parameters for the parameters to be added</param>
		private void OnRepositorySourceAdding(object sender, RepositorySourceAddingEventArgs e)
		{
			// notify
			if (null != _ehRepSourceAdding)
				_ehRepSourceAdding.Invoke(new object[] { sender, e });
		}

		/// <summary>
		/// Handler for <see cref="RepositorySourceCollection.RepositorySourceRemoving"/>.
		/// </summary>
		/// <param name="sender">the collection</param>
		/// <param name="e">parameters for the parameters to be removed</param>
		private void OnRepositorySourceRemoving(object sender, RepositorySourceRemovingEventArgs e)
		{
			// notify
			if (null != _ehRepSourceRemoving)
				_ehRepSourceRemoving.Invoke(new object[] { sender, e });
		}

		/// <summary>
		/// Handler for <see cref="RepositorySourceCollection.RepositorySourceMoving"/>.
		/// </summary>
		/// <param name="sender">the collection</param>
		/// <param name="e">parameters for the parameters to be moved</param>
		private void OnRepositorySourceMoving(object sender, RepositorySourceMovingEventArgs e)
		{
			// notify
			if (null != _ehRepSourceMoving)
				_ehRepSourceMoving.Invoke(new object[] { sender, e });
		}


		private void RaiseStyleInstalling(IRepositorySource repository, IVisualizationStyle style)
		{
			if (null != _ehStyleInstalling)
			{
				RepositorySourceStyleInstallationChangingEventArgs e = new RepositorySourceStyleInstallationChangingEventArgs(repository, style);
				_ehStyleInstalling.Invoke(new object[] { this, e });

				// emulate cancel behavior...
				if (null != e.CancelException)
					throw e.CancelException;
			}
		}

		private void RaiseStyleInstalled(IRepositorySource repository, IVisualizationStyle style)
		{
			if (null != _ehStyleInstalled)
			{
				RepositorySourceStyleEventArgs e = new RepositorySourceStyleEventArgs(repository, style);
				_ehStyleInstalled.Invoke(new object[] { this, e });
			}

			// InstallationChanged is raised even when nobody listens to StyleInstalled.
			RaiseInstallationChanged();
		}

		private void RaiseStyleUninstalling(IRepositorySource repository, IVisualizationStyle style)
		{
			if (null != _ehStyleUninstalling)
			{
				RepositorySourceStyleInstallationChangingEventArgs e = new RepositorySourceStyleInstallationChangingEventArgs(repository, style);
				_ehStyleUninstalling.Invoke(new object[] { this, e });

				// emulate cancel behavior...
				if (null != e.CancelException)
					throw e.CancelException;
			}
		}
		
		private void RaiseStyleUninstalled(IRepositorySource repository, IVisualizationStyle style)
		{
			if (null != _ehStyleUninstalled)
			{
				RepositorySourceStyleEventArgs e = new RepositorySourceStyleEventArgs(repository, style);
				_ehStyleUninstalled.Invoke(new object[] { this, e });
			}

			RaiseInstallationChanged();
		}

		private void RaiseInstallationChanged()
		{
			if (null != _ehInstallationChanged)
				_ehInstallationChanged.Invoke(new object[] { this, EventArgs.Empty });
		}

		#endregion

		#endregion
		private delegate IEnumerable<T> GetAllStylesDelegate<T>(IRepositorySource repos);
		private delegate IEnumerable<T> GetAllStylesGlobalDelegate<T>();

		private delegate string RetrieveDisplayNameDelegate<T>(T styleIdent);
		private delegate IVisualizationStyleIdentification RetrieveIdentDelegate<T>(T styleIdent);
	}
}
