/*
 * Gathers the files a visualization needs and either sends them to the controller through an
 * online device or writes them into a local folder. These files are web client scripts or jars,
 * generated HTML and JSON start files, compressed and encrypted XML descriptions, image pool
 * images, text lists, a user list and fonts. Download and CreateVisualizationFiles run the same
 * collectors in the same order; these fill a list of disk paths (plain or as 'local|target' pairs)
 * and a list of in-memory MemoryDataFile streams. Converted images and fonts come from two caches
 * created in the constructor and released by Dispose. During a transfer the online device stays
 * shared-connected under one token, and each stream goes through DownloadStream or a substituted
 * IVisuDownloadProcessor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.External;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;
using System.IO;
using PELTELOR.ElreVia.ApplicationObject;
using System.Windows.Forms;
using System.Threading;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.VisualObject.CodeGeneration;
using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.TextList;
using System.Drawing;
using PELTELOR.ElreVia.VisualObject.FontSettings;
using PELTELOR.ElreVia.VisualObject.SyncDownload;
using PELTELOR.ElreVia.VisualObject.WebVisualization;
using PELTELOR.ElreVia.VisualObject.WebVisualization.Alarms;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.UserManagement;


namespace PELTELOR.ElreVia.VisualObject
{

  /// <summary>
  /// Manages the visu download
  /// </summary>
  internal class VisuDownload : IDisposable, IVisuDownloadProcessor
  {

    #region Fields

    /// <summary>
    /// The project type-specific visu manager
    /// </summary>
    private VisualManagerObject _vmo;
    /// <summary>
    /// Assigned by Download and also by CheckForExistingUserMgmtFile, which can run earlier while
    /// the user file is collected; it stays null until one of them looks the device up, so the
    /// finally block in Download checks it before disconnecting.
    /// </summary>
    private PELTELOR.ElreVia.Core.Online.IOnlineDevice3 _onlineDevice;

    /// <summary>
    /// This is a namespace searcher, we can partly keep track of this object
    /// because it contains test artefacts who must provide a call count.
    /// </summary>
    private Lazy<NamespacesSearcher> _namespaceSearcher = new Lazy<NamespacesSearcher>();

    /// <summary>
    /// The cache for converted images
    /// </summary>
    private ConvertedImagesCache _convertedImages;

    /// <summary>
    /// The cache for converted fonts
    /// </summary>
    private FontInfoStreamCache _convertedFonts;

    /// <summary>
    /// Bitcounts for imageformats
    /// </summary>
    private static System.Collections.Hashtable _htImageFormatToBitCount;

    /// <summary>
    /// Has the visu manager any new downloaded files (Null if unknown)
    /// used by the "test visualization web" command.
    /// </summary>
    private bool? _anyDownloaded;

    /// <summary>
    /// Online change in progress.
    /// </summary>
    private bool _onlineChange;

    /// <summary>
    /// File names combined with the component folder's 'Visu' subfolder in
    /// CollectStaticWebVisuFiles; the auto-test jar is added only under an environment and profile
    /// condition.
    /// </summary>
    public const string WEBVISUCLIENTJAR = "webvisuclient.jar";
    public const string WEBVISUAUTOTESTJAR = "autotestdrv.jar";
    public const string LicenseGVLName = "VisualLicenseGVL";
    public const string GlobalClientManagerGVLName = "VisualGlobalClientManagerGVLGenerated";

    #endregion Fields

    /// <summary>
    /// Set through Download(IVisuDownloadProcessor); while it is non-null, every local file and
    /// memory stream is passed to this processor instead of DownloadStream. It is never reset, so
    /// it also applies to later parameterless Download calls on the same instance.
    /// </summary>
    private IVisuDownloadProcessor _visuDownloadProcessor = null;

    /// <summary>
    /// Called with a pool's project handle and object guid; true makes CollectFilesFromImagepool
    /// skip that pool. The constructor guarantees it is never null.
    /// </summary>
    private Func<int, Guid, bool> _imagePoolIgnoreFilter = null;

    #region Construction & Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="VisuDownload"/> class.
    /// </summary>
    /// <param name="vmo">The visu manager.</param>
    internal VisuDownload(VisualManagerObject vmo, bool onlineChange)
    {
      // Both caches are keyed by the project handle and the parent object guid of the manager's
      // meta object, so that meta object must exist before anything else is built.
      Debug.Assert(vmo != null, "vmo != null");
      Debug.Assert(vmo.MetaObject != null, "vmo.MetaObject != null");
      this._vmo = vmo;
      this._onlineChange = onlineChange;

      this._convertedImages = new ConvertedImagesCache(this._vmo.MetaObject.ProjectHandle, this._vmo.MetaObject.ParentObjectGuid);

      this._convertedFonts = new FontInfoStreamCache();
      this._convertedFonts.Initialize(this._vmo.MetaObject.ProjectHandle, this._vmo.MetaObject.ParentObjectGuid);

      if (APEnvironment.Engine.OEMCustomization.HasValue("Visualization", "ImagePoolsIgnoreFilter"))
      {
        // A customization value of any other type yields null from the 'as' cast and trips the
        // trace assertion; the default below then takes over.
        _imagePoolIgnoreFilter = APEnvironment.Engine.OEMCustomization.GetValue("Visualization", "ImagePoolsIgnoreFilter") as Func<int, Guid, bool>;
        System.Diagnostics.Trace.Assert(_imagePoolIgnoreFilter != null, "Invalid return object of OEM customization Visualization/ImagePoolsIgnoreFilter");
      }
      // Fallback that ignores no image pool, so callers can invoke the filter without checking for
      // null.
      if (_imagePoolIgnoreFilter == null)
      {
        _imagePoolIgnoreFilter = delegate(int projectHandle, Guid objectGuid) { return false; };
      }
    }

    #region IDisposable Members

    /// <summary>
    /// Releases resources.
    /// </summary>
    public void Dispose()
    {
      // Releases both caches; collection must not run afterwards, because converted images and
      // fonts are taken from them.
      this._convertedImages.Dispose();
      this._convertedFonts.Dispose();
    }

    #endregion

    #endregion Construction & Destruction

    internal void Download(IVisuDownloadProcessor visuDownloadProcessor)
    {
      // The processor is stored in the field before the run and stays in effect after it returns.
      _visuDownloadProcessor = visuDownloadProcessor;
      Download();
    }
    /// <summary>
    /// Downloads this instance.
    /// </summary>
    internal void Download()
    {
      // When no client needs files the method returns at once, before any progress operation is
      // started or the device is contacted.
      ClientsCollection clients = new ClientsCollection(VisuMgrMetaObject.ProjectHandle, VisuMgrMetaObject.ObjectGuid);
      if (!clients.AnyRequiresFilesDownload)
        return;
      IProgressCallback cb = APEnvironment.Engine.StartLengthyOperation();
      // Private token for SharedConnect and SharedDisconnect, so the connection reference taken by
      // this run is released exactly once in the finally block.
      object shareToken = new object();

      try
      {
        // The webvisu download cannot be aborted
        cb.Abortable = false;
        // Order matters here: the web visu collector adds jar entries to lstFiles that its own
        // client page generator reads back, and memory files are later transferred in the order
        // they were added.
        List<MemoryDataFile> memoryDataFiles = new List<MemoryDataFile>();
        List<string> lstFiles = new List<string>();
        // generate file lists
        CollectWebVisuOnlyFiles(lstFiles, memoryDataFiles, clients, cb);

        CollectDownloadFilesForTargetAndWebVisu(lstFiles, memoryDataFiles, clients.ContainsTargetvisu);
        // Get font download files
        CollectUserMgmtUserFile(memoryDataFiles, cb);
        CollectFontDownloadFiles(memoryDataFiles, cb);

        // Get device guid
        Guid guidDev = this.DeviceGuid;

        // Get runtime path of visu manager object
        string stRuntimePath = DownloadTransferHelper.GetDefaultVisuDir(guidDev);

        // Create Visu directory
        this._onlineDevice = APEnvironment.OnlineMgr.GetOnlineDevice(guidDev) as PELTELOR.ElreVia.Core.Online.IOnlineDevice3;
        // Connects and disconnects on its own with a different token and swallows every exception,
        // for example when the folder already exists.
        CreateVisuDirectory();
        
        // download all files
        this._onlineDevice.SharedConnect(shareToken);
        // With synchronized transfer the target name is the bare file name; otherwise it is
        // prefixed with the runtime visu folder (see GetTargetFilename).
        bool syncDownloadTransferSupported = DownloadTransferHelper.SupportsSynchronizedFileTransfer(guidDev);

        // downloading can be aborted
        cb.Abortable = true;
        // Each entry may be a 'local|target' pair. A missing local file makes DownloadFile return
        // false and the entry is skipped; an exception is reported and the loop goes on with the
        // next file. A lost connection or an abort stops the loop.
        foreach(string st in lstFiles)
        {
          bool bReadOnlyFlagSet = false;
          bool downloadAborted = false;
          // Split paths
          string stLocalPath, stPath;
          SplitFilePath(st, out stLocalPath, out stPath);

          // download file
          try
          {
            if (DownloadFile(cb, stLocalPath, stRuntimePath, stPath, ref bReadOnlyFlagSet, syncDownloadTransferSupported, out downloadAborted) == false)
              continue;
          }
          catch(Exception ex)
          {
            APEnvironment.MessageService.Error(ex.Message, "VisualObject_DownloadFile_Error");
            continue;
          }
          finally
          {
            if (bReadOnlyFlagSet)
            {
              FileInfo fi = new FileInfo(stLocalPath);
              fi.IsReadOnly = false;
            }
          }

          // abort if download failed
          if(!this._onlineDevice.IsConnected || downloadAborted)
            break;
        }

        // download memory data files
        foreach(MemoryDataFile mdf in memoryDataFiles)
        {
          // Entries without a stream are skipped rather than sent as empty files.
          if (mdf.Stream == null)
            continue;

          Stream memStream = mdf.Stream;
          bool bAborted = false;
          string stMDFfileName = mdf.FileName;
          string stTargetFileName = this.GetTargetFilename(stRuntimePath, stMDFfileName, syncDownloadTransferSupported);

          // Collectors leave their streams positioned at the end after writing
          // (GetUserMgmtUserStream, for example), so each stream is rewound before it is
          // transferred.
          memStream.Position = 0;
          if (_visuDownloadProcessor == null)
          {
            DownloadStream(cb, memStream, stMDFfileName, stTargetFileName, out bAborted);
          }
          else
          {
            _visuDownloadProcessor.ProcessStream(cb, memStream, stMDFfileName, stTargetFileName, out bAborted);
          }

          // abort if download failed
          if (!this._onlineDevice.IsConnected || bAborted)
            break;
        }
        if (this._onlineChange)
        {
          // An unknown result (null) counts as changed, so the clients are invalidated unless a
          // value is present and false.
          if (!this._anyDownloaded.HasValue || this._anyDownloaded.Value)
          {
            SendInvalidateClients(this._onlineDevice, this._vmo.ApplicationName);
          }
        }

      }
      finally
      {
        if (this._onlineDevice != null)
        {
          // Releases the reference taken with the same token above; the progress operation is
          // finished even when an exception escapes.
          this._onlineDevice.SharedDisconnect(shareToken);
        }
        cb.Finish();
      }
    }

    /// <summary>
    /// Builds one tagged service request on the given device with two data tags, the application
    /// name and the requested task runtime state, and executes it. The method is static, so it can
    /// be used with any online device.
    /// </summary>
    internal static void SendInvalidateClients(PELTELOR.ElreVia.Core.Online.IOnlineDevice3 onlineDevice, string stApplicationName)
    {
      // create invalidate service
      ITaggedServiceWriter tsw = onlineDevice.CreateService(4 /* TCI_TAG_GROUP_APPLICATION */, 0x10 /* INVALIDATE */);

      // argument 1 = application name
      IDataNodeWriter r = tsw.AddDataTag(1 /* TCI_TAG_APPLICATION_ARG_NAME_INDEX */, PELTELOR.ElreVia.Core.Online.ContentAlignment.Align40);
      // The name is written as ASCII, so characters outside ASCII are replaced by the encoder;
      // zero bytes then pad the tag up to its alignment.
      r.Write(stApplicationName, System.Text.Encoding.ASCII);
      r.AlignWithFillByte(0);

      // argument 2 = Task Runtime State
      const uint TCI_TASKRUNTIME_STATE_RUN = 3U;
      r = tsw.AddDataTag(2 /* TCI_TAG_APPLICATION_ARG_NEW_STATE_INDEX */, PELTELOR.ElreVia.Core.Online.ContentAlignment.Align40);
      r.Write(TCI_TASKRUNTIME_STATE_RUN);

      // downloading service
      onlineDevice.ExecuteService(tsw);

    }

    /// <summary>
    /// Runs the same collectors as Download but writes the results into a local folder instead of
    /// to the device. It returns false without doing anything when no client needs files, and true
    /// otherwise.
    /// </summary>
    internal bool CreateVisualizationFiles(string stPath, bool bWithSubDirectory, bool bUsePLCLogicFolder)
    {
      // The trailing separator makes Path.GetDirectoryName below return the folder itself:
      // 'C:\out' becomes 'C:\out\', whose directory name is 'C:\out', so the target becomes
      // 'C:\out\visu\' or 'C:\out\PlcLogic\visu\'.
      if (!stPath.EndsWith("\\"))
        stPath += "\\";

      ClientsCollection clients = new ClientsCollection(VisuMgrMetaObject.ProjectHandle, VisuMgrMetaObject.ObjectGuid);
      if (!clients.AnyRequiresFilesDownload)
        return false;

      IProgressCallback cb = APEnvironment.Engine.StartLengthyOperation();
      cb.NextTask(Strings.CreatingAllVisualizationFiles, 1, "");
      try
      {
        List<MemoryDataFile> memoryDataFiles = new List<MemoryDataFile>();
        List<string> lstFiles = new List<string>();

        CollectWebVisuOnlyFiles(lstFiles, memoryDataFiles, clients, cb);
        CollectDownloadFilesForTargetAndWebVisu(lstFiles, memoryDataFiles, clients.ContainsTargetvisu);
        CollectUserMgmtUserFile(memoryDataFiles, cb);
        // Get font download files
        CollectFontDownloadFiles(memoryDataFiles, cb);

        // Only with bWithSubDirectory is a subfolder built and created; otherwise files are
        // written directly into stPath.
        if (bWithSubDirectory)
        {
          if (bUsePLCLogicFolder)
          {
            stPath = Path.Combine(Path.GetDirectoryName(stPath), "PlcLogic\\visu");
          }
          else
          {
            stPath = Path.Combine(Path.GetDirectoryName(stPath), "visu");
          }
          stPath += "\\";
          Directory.CreateDirectory(stPath);
        }

        foreach (string fileName in lstFiles)
        {
          string stLocalPath, stTargetPath;
          SplitFilePath(fileName, out stLocalPath, out stTargetPath);
          // Both paths are compared in lower case, so a file already at its destination is not
          // copied onto itself. Only the file name of the target part is kept, so all files land
          // flat in one folder.
          string source = stLocalPath.ToLowerInvariant();
          string target = Path.Combine(stPath, Path.GetFileName(stTargetPath)).ToLowerInvariant();
          if (!source.Equals(target))
          {
            AuthFile.Copy(source, target, true);
          }
        }

        foreach (MemoryDataFile mdf in memoryDataFiles)
        {
          System.IO.Stream mdfStream = mdf.Stream;
          // Memory files also keep only their lower-cased file name; FileMode.Create overwrites
          // any existing file of that name.
          string stMDFfileName = Path.Combine(stPath, Path.GetFileName(mdf.FileName)).ToLowerInvariant();
          mdfStream.Position = 0;
          using (AuthFileStream fs = new AuthFileStream(stMDFfileName, FileMode.Create, FileAccess.Write))
          {
            Utilities.CopyStream(mdfStream, fs);
          }
        }
      }
      finally
      {
        cb.Finish();
      }

      return true;
    }

    private IMetaObject VisuMgrMetaObject
    {
      get { return this._vmo.MetaObject; }
    }

    private void CreateVisuDirectory()
    {
      // Asks the device's directory service to create 'visu' while connected with this instance as
      // the sharing token, and always disconnects. A failure is swallowed here and only shows up
      // later when files are transferred.
      IDirectoryFunctionService dfs = this._onlineDevice.CreateDirFunctionService();
      try
      {
        this._onlineDevice.SharedConnect(this);

        // create "visu" directory
        string stSubDir = "visu";
        stSubDir = stSubDir.Replace('\\', '/');
        dfs.CreateDirectory(stSubDir);
      }
      catch (Exception)
      {
        // ignore since directory might already exist
      }
      finally
      {
        this._onlineDevice.SharedDisconnect(this);
      }
    }

    private void CollectWebVisuOnlyFiles(List<string> files, List<MemoryDataFile> memoryDataFiles, ClientsCollection clients, IProgressCallback callback)
    {
      Debug.Assert(clients != null, "clients != null");
      // Adds nothing when the manager does not transfer files to the controller.
      if (this._vmo.TransferFilesToPlc)
      {
        ICollection<WebVisuClientInfo> webvisus = clients.GetWebVisus();
        IEnumerable<WebvisuExtension> extensionList = new WebvisuExtension[0];
        if (clients.ContainsWebvisu)
        {
          // Extensions are collected only when a web client exists and may add their own memory
          // files; the returned list goes to the HTML generators, which reference one script per
          // extension in target start pages.
          WebvisuExtensionsDownload extensionHandling = new WebvisuExtensionsDownload(this._vmo, this._namespaceSearcher);
          extensionList = extensionHandling.CollectExtensions(memoryDataFiles);
        }
        // Static files come first, because CollectWebVisuFiles reads the jar entries just added to
        // files when it builds the client HTML page.
        this.CollectStaticWebVisuFiles(webvisus, files, memoryDataFiles, clients.ContainsTargetvisu);

        this.CollectWebVisuFiles(webvisus, files, memoryDataFiles, extensionList, callback);
      }
    }

    private void CollectStaticWebVisuFiles(ICollection<WebVisuClientInfo> lstWebVisus, List<string> files, List<MemoryDataFile> memoryDataFiles, bool containsTargetvisu)
    {
      Debug.Assert(lstWebVisus != null);
      Debug.Assert(files != null);
      Debug.Assert(memoryDataFiles != null);

      // Each client counts as jar based (ClientWebVisu) or script based; the flags decide which
      // static files are needed, and the image pool collection is added once if there is any
      // client at all.
      bool anyWebVisu = false;
      bool anyTargetWebVisu = false;
      bool anyClientWebVisu = false;
      foreach (WebVisuClientInfo webvisuClient in lstWebVisus)
      {
        anyWebVisu = true;
        if (webvisuClient.ClientWebVisu)
        {
          anyClientWebVisu = true;
        }
        else
        {
          anyTargetWebVisu = true;
        }
      }

      if (anyWebVisu)
      {
        memoryDataFiles.Add(this.CreateImagePoolCollection(containsTargetvisu));
      }

      string stVisuFolder = Path.Combine(ComponentManager.Singleton.RootFolder, "Visu");

      // Target-WebVisu: script file from the resources
      if (anyTargetWebVisu)
      {
        // webvisu.js is read in full from the embedded resources and stored as a memory file.
        // GetCallingAssembly resolves to the assembly of the calling method, which here is this
        // class's own assembly.
        using (Stream resourceStream = System.Reflection.Assembly.GetCallingAssembly().GetManifestResourceStream("PELTELOR.ElreVia.VisualObject.Resources.webvisu.js"))
        {
          using (BinaryReader reader = new BinaryReader(resourceStream))
          {
            memoryDataFiles.Add(new MemoryDataFile("webvisu.js", reader.ReadBytes((int)resourceStream.Length)));
          }
        }
      }

      // Client-WebVisu: jar archives
      if (anyClientWebVisu)
      {
        // The client jar is always added for jar-based clients. Profile jars require the active
        // profile to implement IVisualizationProfile2; otherwise an error message is stored and
        // none are added.
        files.Add(Path.Combine(stVisuFolder, WEBVISUCLIENTJAR));
        IVisualizationProfile2 profile = APEnvironment.VisualizationProfileMgr.ActiveProfile as IVisualizationProfile2;
        if (profile == null)
        {
          WebVisuMessage message = new WebVisuMessage("Implementation of IVisualizationProfile2 required for WebVisu (Client)", Severity.Error, Guid.Empty, 0, 0);
          APEnvironment.MessageStorage.AddMessage(APEnvironment.VisualMessageCategory, message);
        }
        else
        {
          if (AuthFile.Exists(profile.RepositoryProfile.Content.ContentJarFile))
          {
            files.Add(profile.RepositoryProfile.Content.ContentJarFile);
          }
          else
          {
            IVisualizationLibrary[] libraries = profile.RepositoryProfile.Profile.Libraries;
            if (libraries != null)
            {
              bool found = false;
              int index = 0;
              Version minVersion = new Version(3, 5, 2, 0);
              while (index < libraries.Length && !found)
              {
                found = "VisuElems".Equals(libraries[index].Title) && libraries[index].Version >= minVersion;
                if (!found)
                {
                  index++;
                }
              }
              if (found)
              {
                APEnvironment.MessageService.Information(Strings.WebVisu_ClientNoLongerSupported, "VisualObject_WebVisu_ClientNoLongerSupported_Info");
              }
            }
          }

          if (APEnvironment.VisualizationProfileMgr.ActiveExtensions != null)
          {
            foreach (IVisualizationExtension extension in APEnvironment.VisualizationProfileMgr.ActiveExtensions)
            {
              // The entry uses the 'local|target' form read by SplitFilePath: the extension's
              // content jar is sent under the extension's file name plus '.jar'. The cast throws
              // when an active extension does not implement IVisualizationProfile2.
              files.Add(((IVisualizationProfile2)extension).RepositoryProfile.Content.ContentJarFile + "|" + extension.FileName + ".jar");
            }
          }
        }
      }

      string strAutoTestWebServerPort = Environment.GetEnvironmentVariable("VISUAUTOTESTWEBSERVERPORT");
      // The auto-test jar needs both the port environment variable and a profile version
      // constraint for the test driver; the same condition adds the port parameter to the client
      // HTML page.
      if (APEnvironment.Profile.GetVersionConstraint(Guids.TestDrvVisualization) != null && !string.IsNullOrEmpty(strAutoTestWebServerPort))
      {
        files.Add(Path.Combine(stVisuFolder, WEBVISUAUTOTESTJAR));
      }
    }

    private void CollectWebVisuFiles(ICollection<WebVisuClientInfo> lstWebVisus, List<string> files, List<MemoryDataFile> memoryDataFiles, IEnumerable<WebvisuExtension> extensions, IProgressCallback callback)
    {
      Debug.Assert(lstWebVisus != null, "lstWebVisus != null");
      Debug.Assert(files != null, "files != null");
      Debug.Assert(memoryDataFiles != null, "memoryDataFiles != null");
      Debug.Assert(extensions != null, "extensions != null");
      Debug.Assert(callback != null, "callback != null");

      // One progress step per client. Start pages are built for every client, but the XML
      // description files are generated only once, for the first jar-based client found;
      // script-based clients alone produce no XML files here.
      callback.NextTask(Strings.Webvisu_CreatingHtmlFiles, lstWebVisus.Count, string.Empty);
      WebVisuClientInfo firstClientWebvisu = null;
      foreach (WebVisuClientInfo webvisuClient in lstWebVisus)
      {
        callback.TaskProgress(webvisuClient.ClientName);
        if (webvisuClient.ClientWebVisu && firstClientWebvisu == null)
        {
          firstClientWebvisu = webvisuClient;
        }
        this.CollectWebvisuHtmFilesForClient(webvisuClient, files, memoryDataFiles, extensions);
      }

      if (firstClientWebvisu != null)
      {
        this.CollectWebVisuClientXmlFiles(firstClientWebvisu, files, memoryDataFiles, callback);
      }
    }

    private void CollectWebVisuClientXmlFiles(WebVisuClientInfo firstClientWebvisu, List<string> files, List<MemoryDataFile> memoryDataFiles, IProgressCallback callback)
    {
      Debug.Assert(firstClientWebvisu != null);
      Debug.Assert(files != null);
      Debug.Assert(memoryDataFiles != null);

      callback.NextTask(Strings.CollectingVisualizations, -1, string.Empty);
      // Produces the compressed and encrypted XML files read by the jar-based client: an optional
      // alarm configuration, a visualization file and a variable-list file per registered
      // visualization, and a main file listing all registrations. Generated data is kept in
      // WebVisuXmlCache so that unchanged visualizations are reused instead of regenerated.
      VisualizationInstantiation instantiation = new VisualizationInstantiation(VisuMgrMetaObject.ProjectHandle, VisuMgrMetaObject.ObjectGuid);
      ICollection<IVisualObjectId> activeVisus = instantiation.GetInstantiationInformation(this._vmo.VisualizationInstantiationStorage).GetActiveVisualizationsForClient(firstClientWebvisu.ClientObjectProjectHandle, firstClientWebvisu.ClientObjectGuid);
      // Keyed by project handle and object guid, so a visualization reached both directly and as a
      // frame is registered once.
      Dictionary<ProjectObjectKey, VisuRegistrationObject> registrations = new Dictionary<ProjectObjectKey, VisuRegistrationObject>();
      Guid guidApplication = VisuMgrMetaObject.ParentObjectGuid;
      string stApplicationName = APEnvironment.ObjectMgr.GetMetaObjectStub(VisuMgrMetaObject.ProjectHandle, guidApplication).Name;
      IVisualObjectSearchAlgorithms2 searchAlgorithms = APEnvironment.CreateCompatibilityCachingVisualizationAlgorithmHelper();
      VisualizationCollector collector = new VisualizationCollector(VisuMgrMetaObject.ProjectHandle, guidApplication, false);

      // active visualizations and their referenced frame visualizations
      foreach (IVisualObjectId visuId in activeVisus)
      {
        ProjectObjectKey key = new ProjectObjectKey(visuId.ProjectHandle, visuId.VisualObject);
        if (!registrations.ContainsKey(key))
        {
          // Active visualizations are added only if absent, while frame references below overwrite
          // any entry with the same key; a visualization that is also used as a frame therefore
          // ends up registered through its frame reference.
          registrations.Add(key, new VisuRegistrationObject(visuId, guidApplication));
        }
        VisualizationReference[] frameReferences = collector.GetReferencedFrameVisualizations(visuId, VisuMgrMetaObject.ProjectHandle, this._vmo.ApplicationGuid);
        Debug.Assert(frameReferences != null);
        foreach (VisualizationReference reference in frameReferences)
        {
          key = new ProjectObjectKey(reference.ProjectHandle, reference.VisualObject);
          registrations[key] = new VisuRegistrationObject((IVisualObjectId)reference, guidApplication);
        }
      }

      using (WebVisuXmlCache xmlCache = new WebVisuXmlCache())
      {
        // A cache format update discards every entry, and a changed visualization style discards
        // only this manager's entries; the current style is then recorded for the next comparison.
        UpToDateResult upToDate = xmlCache.CheckVersion();
        if (upToDate == UpToDateResult.UpdateRequired)
        {
          xmlCache.InvalidateAll();
        }
        if (xmlCache.CheckStyle(VisuMgrMetaObject.ObjectGuid, this._vmo._ViewSettings.VisualizationStyle) != UpToDateResult.UpToDate)
        {
          xmlCache.InvalidateVisuMgr(VisuMgrMetaObject.ObjectGuid);
        }
        xmlCache.WriteOrUpdateUsedStyle(VisuMgrMetaObject.ObjectGuid, this._vmo._ViewSettings.VisualizationStyle);

        XmlGenerator xmlGenerator = new XmlGenerator();
        string stVisuXml = null;
        callback.NextTask(Strings.Webvisu_CreatingXmlFiles, registrations.Count, Strings.Visualizations);
        Dictionary<string, string> libraryNamespaces = new Dictionary<string, string>();

        // alarm configuration
        AlarmConfigurationExporter alarmExporter = new AlarmConfigurationExporter(this._vmo.ApplicationGuid, VisuMgrMetaObject.ProjectHandle, xmlGenerator);
        // The alarm file '<application>.AlarmConfiguration.cwv' is written only when a
        // configuration exists and its XML is non-empty.
        if (alarmExporter.ExistsConfiguration)
        {
          StringWriter stringWriter = new StringWriter();
          XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
          alarmExporter.Export(xmlWriter);
          xmlWriter.Close();
          string stAlarmXml = stringWriter.ToString();
          if (!string.IsNullOrEmpty(stAlarmXml))
          {
            byte[] alarmData = this.CompressAndEncrypt(stAlarmXml);
            if (alarmData != null)
            {
              string stAlarmFileName = string.Format("{0}.AlarmConfiguration.cwv", stApplicationName);
              memoryDataFiles.Add(new MemoryDataFile(stAlarmFileName, alarmData));
            }
          }
        }

        // visualizations and their variable lists
        foreach (VisuRegistrationObject registration in registrations.Values)
        {
          callback.TaskProgress(registration.VisualizationName);
          Guid guidDownloadData = Guid.Empty;
          Guid guidDownloadCode = Guid.Empty;
          // The variable-list cache entry is compared against the current download data id, so a
          // changed id forces a fresh variable list even when the cached visualization XML is
          // reused.
          APEnvironment.LanguageModelMgr.GetDownloadIds(this._vmo.ApplicationGuid, ref guidDownloadCode, ref guidDownloadData);
          string stVarsXml = null;
          string stVarListHeader = null;
          string stVarListId = null;
          long timestamp = 0;
          byte[] visuData = null;
          byte[] varListData = null;

          // With UpToDate, visuData holds the cached visualization bytes; with any other result
          // the visualization is generated again below.
          upToDate = xmlCache.IsUpToDate(registration, VisuMgrMetaObject.ObjectGuid, out visuData, out timestamp);
          string stVisuPath = searchAlgorithms.GetVisualizationPathWithContext(registration.ProjectHandle, registration.ObjectGuid, VisuMgrMetaObject.ProjectHandle, guidApplication);
          // Names join the application name and the visualization path in context: application
          // 'App' and path 'Lib.Main' give 'App.Lib.Main.cwv' and 'App.Lib.Main.vars.cwv'. The
          // visualization file name is stored on the registration for the main file.
          string stVisuFileName = string.Format("{0}.{1}.cwv", stApplicationName, stVisuPath);
          registration.XmlFileName = stVisuFileName;
          string stVarsFileName = string.Format("{0}.{1}.vars.cwv", stApplicationName, stVisuPath);

          if (upToDate == UpToDateResult.UpToDate)
          {
            upToDate = xmlCache.IsUpToDate(registration, guidDownloadData, out varListData, out stVarListHeader, out stVarListId);
            if (upToDate == UpToDateResult.UpdateRequired)
            {
              // Only the variable list is regenerated, using the header and id that the cache
              // lookup returned.
              stVarsXml = xmlGenerator.GetXmlDump(registration.ProjectHandle, registration.ObjectGuid, this._vmo.ApplicationGuid, stVarListHeader, stVarListId);
              varListData = this.CompressAndEncrypt(stVarsXml);
              xmlCache.UpdateVarList(registration, varListData, guidDownloadData, stVarListHeader, stVarListId);
            }
          }
          else
          {
            // Both XML documents are regenerated together; NotFound inserts new cache entries, and
            // any other non-current result updates the existing ones.
            xmlGenerator.GetXmlDump(registration.ProjectHandle, registration.ObjectGuid, this._vmo.ApplicationGuid, stVarsFileName, out stVisuXml, out stVarsXml, out stVarListHeader, out stVarListId);
            visuData = this.CompressAndEncrypt(stVisuXml);
            varListData = this.CompressAndEncrypt(stVarsXml);
            if (upToDate == UpToDateResult.NotFound)
            {
              xmlCache.InsertVisualization(registration, VisuMgrMetaObject.ObjectGuid, visuData, timestamp);
              xmlCache.InsertVarList(registration, varListData, guidDownloadData, stVarListHeader, stVarListId);
            }
            else
            {
              xmlCache.UpdateVisualization(registration, VisuMgrMetaObject.ObjectGuid, visuData, timestamp);
              xmlCache.UpdateVarList(registration, varListData, guidDownloadData, stVarListHeader, stVarListId);
            }
          }

          IProject project = APEnvironment.Engine.Projects.GetProjectByHandle(registration.ProjectHandle);
          // For visualizations from library projects, the namespace is recorded once per project
          // id and passed into the main file.
          if (project.Library)
          {
            string stProjectId = project.Id;
            if (!libraryNamespaces.ContainsKey(stProjectId))
            {
              string stNamespace = ProjectHandleToNamespaceMapping.Singleton.GetProjectNamespace(registration.ProjectHandle, this._vmo.ApplicationGuid);
              libraryNamespaces.Add(stProjectId, stNamespace);
            }
          }

          // Both files are added whether their bytes were generated now or taken from the cache.
          memoryDataFiles.Add(new MemoryDataFile(stVisuFileName, visuData));
          memoryDataFiles.Add(new MemoryDataFile(stVarsFileName, varListData));
        }

        // main file
        string stMainFileName = string.Concat(stApplicationName, ".webvisu.cwv");
        ICollection<ITextListObject> alarmTextLists = alarmExporter.GetTextLists();
        // Generated after the loop because it needs the XmlFileName set on every registration.
        stVisuXml = xmlGenerator.GetXmlDump((ICollection<VisuRegistrationObject>)registrations.Values, this._vmo.ViewSettings, VisuMgrMetaObject.ProjectHandle, this._vmo.ApplicationGuid, libraryNamespaces, alarmTextLists, this._vmo._ViewSettings.VisualizationStyle);
        byte[] mainData = this.CompressAndEncrypt(stVisuXml);
        memoryDataFiles.Add(new MemoryDataFile(stMainFileName, mainData));
      }
    }

    private byte[] CompressAndEncrypt(string stConfiguration)
    {
      // Escape non-ASCII characters as \uXXXX
      char[] source = stConfiguration.ToCharArray();
      // Turns an XML string into the bytes the clients read: non-ASCII characters are escaped to
      // ASCII, the text is encoded as UTF-8 and gzip compressed, then encrypted.
      char[] escaped = null;
      int factor = 2;
      bool bufferTooSmall = true;
      int length = 0;
      while (bufferTooSmall)
      {
        bufferTooSmall = false;
        length = 0;
        escaped = new char[source.Length * factor];
        for (int pos = 0; pos < source.Length; pos++)
        {
          // Characters up to 127 stay as they are; any other character, each half of a surrogate
          // pair included, becomes a backslash-u escape with four lower-case hex digits.
          char[] chars = source[pos] <= 127
            ? new char[] { source[pos] }
            : string.Format("\\u{0:x4}", (int)source[pos]).ToCharArray();
          bufferTooSmall = length + chars.Length > escaped.Length;
          if (bufferTooSmall)
          {
            factor++;
            break;
          }
          for (int charPos = 0; charPos < chars.Length; charPos++)
          {
            escaped[length] = chars[charPos];
            length++;
          }
        }
      }
      // Only the first 'length' characters are encoded, because the buffer is usually larger than
      // needed; after escaping every character is ASCII and becomes one byte.
      byte[] data = System.Text.Encoding.UTF8.GetBytes(escaped, 0, length);

      // Compress
      ChunkedMemoryStream compressedStream = new ChunkedMemoryStream();
      // leaveOpen is true, so closing the gzip stream writes its trailer without closing
      // compressedStream, which is read afterwards.
      System.IO.Compression.GZipStream gzipStream = new System.IO.Compression.GZipStream(compressedStream, System.IO.Compression.CompressionMode.Compress, true);
      gzipStream.Write(data, 0, data.Length);
      gzipStream.Close();
      byte[] compressed = compressedStream.ToArray();

      // Encrypt; key and initialization vector are placeholders for the values shared with the runtime
      byte[] key = new byte[16];
      byte[] iv = new byte[16];
      System.Security.Cryptography.Rijndael rijndael = System.Security.Cryptography.Rijndael.Create();
      // With an 8-bit feedback size, CFB works byte by byte, so no padding is needed and the
      // encrypted output has the same length as the compressed input.
      rijndael.FeedbackSize = 8;
      rijndael.BlockSize = 128;
      rijndael.Padding = System.Security.Cryptography.PaddingMode.None;
      rijndael.Mode = System.Security.Cryptography.CipherMode.CFB;
      rijndael.Key = key;
      rijndael.IV = iv;
      ChunkedMemoryStream encryptedStream = new ChunkedMemoryStream();
      System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(encryptedStream, rijndael.CreateEncryptor(key, iv), System.Security.Cryptography.CryptoStreamMode.Write);
      cryptoStream.Write(compressed, 0, compressed.Length);
      // Closing the crypto stream flushes the final bytes into encryptedStream before it is copied
      // out.
      cryptoStream.Close();
      return encryptedStream.ToArray();
    }

    private string GetNameSpace(ITextListObject textListObject)
    {
      // Returns the object path of the text list up to its last dot, so 'MyLib.Texts' gives
      // 'MyLib'. The result is empty when the path has no dot, when its first dot is at position
      // zero, or when the algorithm does not implement IVisualObjectSearchAlgorithms3.
      IVisualObjectSearchAlgorithms3 searchAlgorithms = VisualizationAlgorithmFactory.CreateAlgorithm() as IVisualObjectSearchAlgorithms3;
      if (searchAlgorithms != null)
      {
        string stPath = searchAlgorithms.GetObjectPathWithContext(textListObject.MetaObject.ProjectHandle, textListObject.MetaObject.ObjectGuid, VisuMgrMetaObject.ProjectHandle, VisuMgrMetaObject.ParentObjectGuid);
        if (stPath.IndexOf('.') > 0)
        {
          return stPath.Substring(0, stPath.LastIndexOf('.'));
        }
      }
      return string.Empty;
    }


    private void CollectDownloadFilesForTargetAndWebVisu(List<string> files, List<MemoryDataFile> memoryDataFiles, bool containsTargetvisu)
    {
      // Sends each image pool, text list or text list container of the manager to its collector;
      // only image pools feed the duplicate checker, which then warns about file names shared by
      // differing images.
      TargetVisualizationImageFormats targetVisuImageFormats = new TargetVisualizationImageFormats(this.VisuMgrMetaObject);
      DownloadFilesChecker downloadFilesChecker = new DownloadFilesChecker();

      // image pools and text lists
      IMetaObjectStub[] imagePoolsAndTextLists = this._vmo.GetAllImagePoolsAndTextLists().ToArray();
      foreach (IMetaObjectStub mos in imagePoolsAndTextLists)
      {
        IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
        IImagePoolObject ipo = mo.Object as IImagePoolObject;
        ITextListObject tlo = mo.Object as ITextListObject;
        ITextListObjectContainer tloc = mo.Object as ITextListObjectContainer;
        if (ipo != null)
        {
          this.CollectFilesFromImagepool(files, memoryDataFiles, ipo, targetVisuImageFormats, containsTargetvisu, downloadFilesChecker);
        }
        else if (tlo != null)
        {
          this.CollectFilesFromTextlist(memoryDataFiles, tlo, null);
        }
        else if(tloc != null)
        {
          this.CollectFilesFromTextListObjectContainer(memoryDataFiles, tloc);
        }
      }
      downloadFilesChecker.CheckFilenames();
    }

    private void CollectFilesFromImagepool(List<string> lstFiles, List<MemoryDataFile> memoryDataFiles, IImagePoolObject ipo, TargetVisualizationImageFormats targetVisualizationImageFormats, bool containsTargetvisu, DownloadFilesChecker downloadFilesChecker)
    {
      Debug.Assert(lstFiles != null, "lstFiles != null");
      Debug.Assert(memoryDataFiles != null, "memoryDataFiles != null");
      Debug.Assert(ipo != null, "ipo != null");
      Debug.Assert(ipo.MetaObject != null, "ipo.MetaObject != null");
      Debug.Assert(targetVisualizationImageFormats != null, "targetVisualizationImageFormats != null");

      // Nothing is collected when files are not transferred to the controller, or when the ignore
      // filter selects this pool.
      if (!this._vmo.TransferFilesToPlc)
      {
        return;
      }

      if (_imagePoolIgnoreFilter(ipo.MetaObject.ProjectHandle, ipo.MetaObject.ObjectGuid))
      {
        return;
      }

      bool mustTransferSvgAndConvertedImages = this._vmo._ViewSettings.TransferSvgAndConvertedImages;
      for (int pos = 0; pos < ipo.Count; ++pos)
      {
        IImagePoolItem item = ipo[pos];
        // Items without an ID are skipped.
        if (!string.IsNullOrEmpty(item.ID))
        {
          VisualConstraintCheckerCache constraintCheckerCache = VisualObjectEventWatcher.GetVisualConstraintCheckerCache(VisuMgrMetaObject);
          IImagePoolObjectProperty ip = ipo.MetaObject.GetProperty(APEnvironment.ImagePoolObjectPropertyTypeGuid) as IImagePoolObjectProperty;
          bool hasToTransfer = true;
          // With 'download only used images' set on the pool, an item is transferred only when the
          // constraint cache counts at least one reference to its lower-cased ID.
          if (ip != null && ip.DownloadOnlyUsedImages)
          {
            hasToTransfer = false;
          }
          if (hasToTransfer || constraintCheckerCache.GetRefCountFromImagePoolItem(ipo.MetaObject, item.ID.ToLowerInvariant()) > 0)
          {
            IFileReference fr = Utilities.GetFileReferenceByItem(item, ipo.MetaObject.ProjectHandle, ipo.MetaObject.ObjectGuid);
            if (fr != null)
            {
              Stream bitmapStream = null;
              string targetFconst = fr.RelativePath;
              IImagePoolItem3 item3 = item as IImagePoolItem3;
              // SVG files are rasterized first, at the size chosen from their references; a later
              // conversion check can replace that stream and extension.
              if (item3 != null && HaveToRasterImage(targetVisualizationImageFormats, containsTargetvisu, fr))
              {
                ImageSizeInfo? bestPossibleVectorGraphicSize = this.DetermineBestVectorImageSize(constraintCheckerCache, ipo, item);
                bitmapStream = _convertedImages.GetRasterImage(fr, item3, bestPossibleVectorGraphicSize, targetVisualizationImageFormats.SVGReplacementFormat, false);
              }
              string extension = targetVisualizationImageFormats.SVGReplacementExtension;
              // Conversion uses the image's own size and the replacement format, and wins over
              // rasterization when both apply.
              if (item3 != null && HaveToConvertImage(targetVisualizationImageFormats, containsTargetvisu, fr, item3))
              {
                ImageSizeInfo? size = null;

                size = new ImageSizeInfo(item3.ImageInfo.Image.Size, true);
                bitmapStream = _convertedImages.GetRasterImage(fr, item3, size, targetVisualizationImageFormats.ImageReplacementFormat, true);
                extension = targetVisualizationImageFormats.ImageReplacementExtension;
              }

              string physFileName = fr.GetAbsolutePath(true);
              MemoryDataFile memoryDataFile = null;
              string localFilename;
              if (bitmapStream != null)
              {
                // The memory file keeps the relative path with only its extension changed.
                memoryDataFile = new MemoryDataFile(Path.ChangeExtension(targetFconst, extension), bitmapStream);
                memoryDataFiles.Add(memoryDataFile);

                // The checker key is the part of the file name before its first dot plus the new
                // extension: 'Img\Logo.v2.svg' with 'png' gives the key 'Logo.png', while the
                // memory file is named 'Img\Logo.v2.png'.
                localFilename = fr.RelativePath.Split('\\').Last().Split('.').First() + "." + extension;
                downloadFilesChecker.Add(localFilename, item3, ipo.MetaObject, physFileName, memoryDataFile);
              }
              else
              {
                String[] fileName = fr.RelativePath.Split('\\');
                localFilename = fileName[fileName.Length - 1];
              }
              // The original is also sent when no replacement stream exists or when both originals
              // and converted images are to be transferred. Embedded files go as memory data, all
              // others as local paths.
              if (bitmapStream == null | mustTransferSvgAndConvertedImages == true)
              {
                if (fr.Embedded == true)
                {
                  memoryDataFile = new MemoryDataFile(targetFconst, fr.GetPhysicalData());
                  memoryDataFiles.Add(memoryDataFile);
                  downloadFilesChecker.Add(localFilename, item3, ipo.MetaObject, physFileName, memoryDataFile);
                }
                else
                {
                  string st = fr.GetAbsolutePath(true);
                  if (!string.IsNullOrEmpty(st))
                  {
                    lstFiles.Add(st);
                    // For local paths the checker receives a null memory file and later reads the
                    // image from physFileName.
                    downloadFilesChecker.Add(localFilename, item3, ipo.MetaObject, physFileName, memoryDataFile);
                  }
                }
              }
            }
          }
        }
      }
    }

    private static bool HaveToConvertImage(TargetVisualizationImageFormats targetVisuImageFormats, bool containsTargetvisu, IFileReference fr, IImagePoolItem3 item)
    {
      Debug.Assert(targetVisuImageFormats != null, "targetVisuImageFormats != null");
      Debug.Assert(fr != null, "fr != null");
      Debug.Assert(item != null, "item != null");
      // Returns true for target visualizations when the file matches a format to convert (compiler
      // 3.5.5 or later), or when it is a BMP whose bit depth is not supported. If formats to
      // convert are configured and the compiler is older, false is returned before the BMP check.
      if (!containsTargetvisu)
        return false;

      string formatsToConvert = targetVisuImageFormats.ImageFormatsToConvert;
      if (!string.IsNullOrEmpty(formatsToConvert))
      {
        if (!CompilerVersions.GE_V35_5)
          return false;

        foreach (string format in formatsToConvert.Split('|'))
        {
          int pos = -1;
          string pattern = format;
          // Everything up to and including the first '*' is dropped, so '*.png' matches any path
          // ending in '.png', ignoring case; an entry without '*' is matched as a suffix as it
          // stands.
          if ((pos = format.IndexOf('*')) >= 0)
            pattern = format.Substring(pos + 1);
          if (fr.RelativePath.EndsWith(pattern, StringComparison.OrdinalIgnoreCase))
            return true;
        }
      }

      string supportedBMPBitCounts = targetVisuImageFormats.SupportedBMPBitCounts;
      // The bitmap is loaded from disk, or from the embedded bytes, only when a list of supported
      // bit counts exists; any failure while loading yields false.
      if (fr.RelativePath.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(supportedBMPBitCounts))
      {
        Image img = null;
        try
        {
          if (!fr.Embedded)
          {
            string st = fr.GetAbsolutePath(true);
            if (!string.IsNullOrEmpty(st))
            {
              img = Image.FromFile(st);
            }
          }
          else
          {
            byte[] ib = fr.GetPhysicalData();
            if (ib != null && ib.Length > 0)
            {
              img = new System.Drawing.Bitmap(new MemoryStream(ib));
            }
          }

          // Filled on first use; later calls only look values up.
          if (_htImageFormatToBitCount == null)
          {
            _htImageFormatToBitCount = new System.Collections.Hashtable();
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format1bppIndexed, "1");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format4bppIndexed, "4");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format8bppIndexed, "8");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format16bppRgb555, "16");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format16bppRgb565, "16");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format16bppArgb1555, "16");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format16bppGrayScale, "16");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format24bppRgb, "24");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format32bppArgb, "32");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format32bppPArgb, "32");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format32bppRgb, "32");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format48bppRgb, "48");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format64bppArgb, "64");
            _htImageFormatToBitCount.Add(System.Drawing.Imaging.PixelFormat.Format64bppPArgb, "64");
          }

          // Example: a Format24bppRgb bitmap maps to '24', so with supported counts '16|24' it
          // stays as it is (false), and with '8|16' it must be converted (true). A pixel format
          // missing from the table matches no number in the list and is converted.
          if (img != null)
          {
            string bitCount = string.Empty;
            if (_htImageFormatToBitCount.Contains(img.PixelFormat))
            {
              bitCount = (string)_htImageFormatToBitCount[img.PixelFormat];
            }

            foreach (string stbitCount in supportedBMPBitCounts.Split('|'))
            {
              if (stbitCount.Equals(bitCount))
                return false;
            }

            return true;
          }

          return false;
        }
        catch (Exception)
        {
        }
        finally
        {
          // The image is disposed on every path, including early returns and swallowed exceptions.
          if (img != null)
            img.Dispose();
        }

        return false;
      }

      return false;
    }

    private static bool HaveToRasterImage(TargetVisualizationImageFormats targetVisuImageFormats, bool containsTargetvisu, IFileReference fr)
    {
      Debug.Assert(targetVisuImageFormats != null, "targetVisuImageFormats != null");
      Debug.Assert(fr != null, "fr != null");
      // Rasterizes only SVG files, and only for target visualizations with compiler 3.5.3 or
      // later. It returns true whenever the target lacks native SVG support, and with native but
      // partial support when the file's SVG profile is not SVGT12.
      if (!containsTargetvisu)
        return false;

      if (!CompilerVersions.GE_V35_3)
        return false;

      if (!fr.RelativePath.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
        return false;

      if (!targetVisuImageFormats.NativeSVGSupport)
        return true;

      if (!targetVisuImageFormats.FullSVGSupport && APEnvironment.SVGFileInfoCache.DeriveSVGProfileType(fr) != SVGProfileType.SVGT12)
        return true;

      return false;
    }

    private void CollectFilesFromTextListObjectContainer(List<MemoryDataFile> memoryDataFiles, ITextListObjectContainer tloc)
    {
      // Each implementation's text list and meta object are cloned, and the swaps and ID rewriting
      // below are applied to the clones; the file is named after the implementation's
      // TextListName, not after the object.
      foreach (ITextListObjectImplementation tloi in tloc.TextListObjectImplementations)
      {
        ITextListObject tloClone = tloi.TextListObject.Clone() as ITextListObject;
        if (tloClone != null)
        {
          tloClone.MetaObject = (tloi.TextListObject.MetaObject.Clone() as IMetaObject);
          if (tloClone.MetaObject != null)
          {
            this.SwitchIdAndDefaultValues(tloClone);
            this.ParseIDValue(tloClone, tloi.TextListName);

            this.CollectFilesFromTextlist(memoryDataFiles, tloClone, tloi.TextListName);
          }
        }
      }
    }

    private void CollectFilesFromTextlist(List<MemoryDataFile> memoryDataFiles, ITextListObject tlo, string stTextListName)
    {
      Debug.Assert(memoryDataFiles != null, "memoryDataFiles != null");
      Debug.Assert(tlo != null, "tlo != null");

      if (tlo is IGlobalTextListObject)
      {
        // Global text lists from another project are skipped only for compiler versions from 3.4
        // up to, but excluding, 3.5.
        if ((tlo.MetaObject.ProjectHandle != this.VisuMgrMetaObject.ProjectHandle) && CompilerVersions.GE_V34 && CompilerVersions.LT_V35)
          return;
      }

      // Example: with compiler 3.5 or later, a text list 'Alarms' in namespace 'Lib' becomes
      // 'Lib.Alarms.txt'; without a namespace in the primary project, and with the no-pool-objects
      // setting, the owning application's name is used, for example 'App.Alarms.txt'.
      string fileName = (stTextListName ?? tlo.MetaObject.Name) + ".txt";

      if (CompilerVersions.GE_V35)
      {
        string stNameSpace = this.GetNameSpace(tlo);
        if (!string.IsNullOrEmpty(stNameSpace))
        {
          fileName = String.Format("{0}.{1}", stNameSpace, fileName);
        }
        else if (LanguageModelUtils.GetNoPoolObjectsProjectSpecific(tlo.MetaObject.ProjectHandle, true))
        {
          if (tlo.MetaObject.ProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle)
          {
            Guid appGuid = Utilities.GetApplicationGuid(APEnvironment.ObjectMgr.GetMetaObjectStub(tlo.MetaObject.ProjectHandle, tlo.MetaObject.ObjectGuid));
            if (appGuid != Guid.Empty)
            {
              IMetaObjectStub mosCompileContext = APEnvironment.ObjectMgr.GetMetaObjectStub(tlo.MetaObject.ProjectHandle, appGuid);
              fileName = String.Format("{0}.{1}", mosCompileContext.Name, fileName);
            }
          }
        }
      }

      // Calculate full filename of runtime
      string filenameFullPath = Utilities.GetGlobalTextListFilePath(fileName, true, false);

      Stream str = null;
      try
      {
        // When files are transferred, the dump goes to a memory stream that is added for download;
        // otherwise it is written directly to the runtime text list path on disk.
        if (this._vmo.TransferFilesToPlc)
        {
          str = new ChunkedMemoryStream();
        }
        else
        {
          str = new AuthFileStream(filenameFullPath, System.IO.FileMode.Create);
        }

        StreamWriter sw = null;
        // The global option chooses UTF-16 or the system's default code page for the written text.
        if (VisualOptionsWatcher.Singleton.UseUnicodeStrings)
          sw = new StreamWriter(str, System.Text.Encoding.Unicode);
        else
          sw = new StreamWriter(str, System.Text.Encoding.Default);

        ITextListObject4 tlo4 = tlo as ITextListObject4;
        if (tlo4 != null)
        {
          // Lists implementing ITextListObject4 are dumped with ';' as separator; all others use
          // their default dump.
          tlo4.Dump(sw, ';');
        }
        else
        {
          tlo.Dump(sw);
        }
        sw.Flush();
        str.Flush();

        // Memory streams are left open, because the download reads them later; only file streams
        // are closed here.
        if (!(str is ChunkedMemoryStream))
        {
          sw.Close();
          str.Close();
        }
      }
      catch (Exception ex)
      {
        // Errors are only traced; a partly written memory stream is still added below.
        Debug.WriteLine(ex.ToString());
      }

      if (this._vmo.TransferFilesToPlc)
      {
        if (str != null)
        {
          // The memory file is named with the full runtime path; GetTargetFilename later keeps
          // only its file name.
          memoryDataFiles.Add(new MemoryDataFile(filenameFullPath, str));
        }
      }
    }

    private void SwitchIdAndDefaultValues(ITextListObject textList)
    {
      // Exchanges the ID and Default texts of every row in place.
      for (int i = 0; i < textList.Count; ++i)
      {
        ITextListRow tlr = textList.GetTextListRowAt(i);
        string swap = tlr.ID;
        tlr.ID = tlr.Default;
        tlr.Default = swap;
      }
    }

    private void ParseIDValue(ITextListObject textList, string stTextListName)
    {
      // Rewrites row IDs into decimal numbers. An empty ID gets the number after the previous one,
      // and an ID that parses to an integer constant, typed against the text list's signature, is
      // replaced by its value, which also sets the base for later empty IDs. Example: '', '',
      // '10', '' become '0', '1', '10', '11'. A missing service or signature leaves the list
      // unchanged, and the first row with errors ends the pass.
      ICompileUtilities compUtils = APEnvironment.LanguageModelUtilities.CompileUtils;
      if (compUtils == null)
      {
        return;
      }
      ICompileContext10 cc = APEnvironment.LanguageModelMgr.GetCompileContext(this._vmo.ApplicationGuid) as ICompileContext10;
      if (cc == null)
      {
        return;
      }
      IScope scope = cc.CreateGlobalIScope();
      if (scope == null)
      {
        return;
      }

      ISignature textSig = FindSignature(cc, stTextListName);
      if (textSig == null)
      {
        return;
      }


      // Starting at -1 makes the first empty ID '0'.
      long autoId = -1;
      IEnumerable<IMessage> errors = null;

      // The loop covers every row, so each row is numbered or parsed.
      for (int i = 0; i < textList.Count; ++i)
      {
        ITextListRow tlr = textList.GetTextListRowAt(i);
        if (string.IsNullOrEmpty(tlr.ID))
        {
          tlr.ID = (++autoId).ToString();
        }
        else
        {
          IExpression5 exp = compUtils.ParseAndTypifyExpression(this._vmo.ApplicationGuid, tlr.ID, textSig.Id, ref errors) as IExpression5;
          bool hasError = false;
          if (errors != null)
          {
            foreach (IMessage msg in errors)
            {
              hasError |= msg.Severity == Severity.Error || msg.Severity == Severity.Exception;
            }
          }
          if (hasError)
          {
            return;
          }
          // Literals of other kinds leave both the row ID and the running number unchanged;
          // unsigned values are cast to long.
          ILiteralValue lit = exp.Literal(scope);
          switch (lit.KindOf)
          {
            case KindOfLiteral.SignedInteger:
              lit.GetSignedLong(ref autoId);
              tlr.ID = autoId.ToString();
              break;
            case KindOfLiteral.UnsignedInteger:
              ulong ul = 0;
              lit.GetUnsignedLong(ref ul);
              autoId = (long)ul;
              tlr.ID = autoId.ToString();
              break;
          }
        }
      }
    }

    private static ISignature FindSignature(ICompileContext10 cc, string stTextListName)
    {
      // Compares each name with the upper-cased text list name using exact, case-sensitive
      // equality, so only upper-case signature names can match; it returns the first match or
      // null.
      foreach (ISignature4 sig in cc.GetAllSignaturesFlatEx())
      {
        if (sig.Name.Equals(stTextListName.ToUpper()))
        {
          return sig;
        }
      }
      return null;
    }

    private ImageSizeInfo? DetermineBestVectorImageSize(VisualConstraintCheckerCache constraintCheckerCache, IImagePoolObject imagePool, IImagePoolItem item)
    {
      Debug.Assert(constraintCheckerCache != null, "constraintCheckerCache != null");
      Debug.Assert(imagePool != null, "imagePool != null");
      Debug.Assert(item != null, "item != null");
      // Chooses the raster size for an SVG from the elements that reference the item. The result
      // is null when no reference carries a size or any reference scales the image in text;
      // otherwise it is the largest size by area. The flag passed on is false only when every
      // reference uses ToText scaling.
      bool seen = false;
      Size size = default(Size);
      bool setToFitContent = true;
      ICollection<IObjectInfo> lstFromImagePoolItem = constraintCheckerCache.GetReferencesFromImagePoolItem(imagePool.MetaObject, item.ID.ToLowerInvariant());
      foreach (IObjectInfo objectInfo in lstFromImagePoolItem)
      {
        IObjectInfoWithImageSize objectInfoWithImageSize = objectInfo as IObjectInfoWithImageSize;
        if (objectInfoWithImageSize != null)
        {
          if (objectInfoWithImageSize.ScaleType == ScaleType.InText)
          {
            return null;
          }
          if (objectInfoWithImageSize.ScaleType != ScaleType.ToText)
          {
            setToFitContent = false;
          }
          // Example: references of 100x50 (area 5000) and 80x80 (area 6400) yield 80x80.
          size = MaxSize(size, objectInfoWithImageSize.Size);
          seen = true;
        }
      }
      if (!seen)
      {
        return null;
      }
      else
      {
        return new ImageSizeInfo(size, !setToFitContent);
      }
    }

    private static Size MaxSize(Size size1, Size size2)
    {
      // Compares areas; on a tie, size2 is returned.
      int size1Area = size1.Width * size1.Height;
      int size2Area = size2.Width * size2.Height;
      if (size1Area > size2Area)
        return size1;
      else
        return size2;
    }

    private void CollectUserMgmtUserFile(List<MemoryDataFile> memoryDataFiles, IProgressCallback callback)
    {
      // Needs compiler 3.5.2 or later and a user management. The user list becomes
      // '<application>_VisuUserMgmtDB.csv', prefixed with 'Sim.<device name>.' when the device is
      // in simulation mode.
      if (CompilerVersions.GE_V35_2)
      {
        IVisuUserManagement um = _vmo.VisuUserMgmt;
        if (um != null)
        {
          string stUserMgmtFile = string.Empty;
          IDeviceObject device = (IDeviceObject)APEnvironment.ObjectMgr.GetObjectToRead(VisuMgrMetaObject.ProjectHandle, this.DeviceGuid).Object;
          if (device != null && device is IDeviceObject4 && ((IDeviceObject4)device).SimulationMode)
          {
            stUserMgmtFile = "Sim." + device.MetaObject.Name + ".";
          }
          stUserMgmtFile = stUserMgmtFile + _vmo.ApplicationName + "_VisuUserMgmtDB.csv";
          
          Stream strUserList = null;

          IVisuUserList user = um.GetUser();
          if (user != null)
          {
            // NeverDownload asks the user and adds the file only on Yes; AutomaticDownload always
            // adds it; Never adds it only when the device lacks the file and the user agrees. Any
            // other value adds nothing.
            switch (VisualOptionsWatcher.Singleton.UserDataDownload)
            {
              case VisuUserDataDownload.NeverDownload:
                if (APEnvironment.MessageService.Prompt(Strings.VisuUserMgmt_DownloadUser_Hint, PromptChoice.YesNo, PromptResult.Yes, "VisualObject_VisuUserMgmt_DownloadUser_Hint_Prompt") != PromptResult.Yes)
                  break;
                strUserList = GetUserMgmtUserStream(um, user);
                break;
              case VisuUserDataDownload.AutomaticDownload:
                strUserList = GetUserMgmtUserStream(um, user);
                break;
              case VisuUserDataDownload.Never:
                // The directory check runs first, so the prompt appears only when the file is
                // missing on the device or the directory could not be read.
                if (this.CheckForExistingUserMgmtFile(stUserMgmtFile, callback) && APEnvironment.MessageService.Prompt(Strings.VisuUserMgmt_DownloadUser_NotYet, PromptChoice.YesNo, PromptResult.Yes, "VisualObject_VisuUserMgmt_DownloadUser_NotYet_Prompt") == PromptResult.Yes)
                  strUserList = GetUserMgmtUserStream(um, user);
                break;
            }
          }

          if (strUserList != null)
          {
            memoryDataFiles.Add(new MemoryDataFile(stUserMgmtFile, strUserList));
          }
        }
      }
    }

    private void CollectFontDownloadFiles(List<MemoryDataFile> memoryDataFiles, IProgressCallback callback)
    {
      // Firsty, get infos
      IFontDownloadConfig fdm = _vmo.FontDownloadConfig;
      // Fonts are added only with compiler 3.5.8 or later, a setting other than NoFonts and font
      // download type 1 in the target settings, and never for a target visu light.
      if (CompilerVersions.GE_V35_8 && fdm != null)
      {
        if (fdm.FontDownloadSetting == FontDownloadSetting.NoFonts)
          return;
        VisualizationTargetsettings vts = new VisualizationTargetsettings(this._vmo.MetaObject);
        if(vts.FontDownloadtype == 1)
        {
        // Ok, Limited fonts, limited ranges or aliases (including limited ranges) set as anything.
        // So we check the values expecially for "limited ranges" here
        if (fdm.FontDownloadSetting == FontDownloadSetting.LimitedRanges)
          FontDownloadUtilities.CheckLimitedDownloadValueAndAddWarning(fdm.FontDownloadRange, VisuMgrMetaObject.ProjectHandle, VisuMgrMetaObject.ObjectGuid);

        // So...processed, do dialog
        IFontDownloadInfoSet infoSet = VisualOptionsWatcher.Singleton.FontDownloadActivationInfo;
        if (infoSet != null)
        {
            VisualConstraintCheckerCache constraintCheckerCache = VisualObjectEventWatcher.GetVisualConstraintCheckerCache(VisuMgrMetaObject);
            ICollection<ISingleFontAndRangeInfo> fonts = constraintCheckerCache.UsedFontAndRangesInfos;
          if (fonts == null)
            return;
          // The dialog returns font names; only used fonts whose name is in that list are fetched
          // from the font cache below.
          List<string> selectedFonts = FontDownloadUtilities.ShowFontDownloadDialog(infoSet, vts, constraintCheckerCache.UsedFontAndRangesInfos);

          // Check for licenced FontDownloadCreator
          ITargetVisuLight tvl = APEnvironment.CreateTargetVisuLight();
          tvl.Initialize(this._vmo.MetaObject.ProjectHandle, this._vmo.MetaObject.ObjectGuid);
          if (!tvl.IsTargetVisuLight())
          {
              // The creator guid comes as text from the target settings; a malformed value makes
              // the Guid constructor throw.
              Guid fontDownloadCreationType = new Guid(vts.FontDownloadCreatorGuid);
            APEnvironment.CreateFontDownloadCreator(fontDownloadCreationType);

            List<string> filenames = new List<string>();
            foreach (ISingleFontAndRangeInfo font in fonts)
            {
              if(selectedFonts.Contains(font.Fontname))
              {
                string fileName = string.Empty;
                int rangeInfoNumber;
                int rangeNumber;
                  Stream stream = new ChunkedMemoryStream();
                stream = this._convertedFonts.GetFontStream(font, fontDownloadCreationType, out fileName, out rangeInfoNumber, out rangeNumber);
                // Several font and range entries can map to the same file name; only the first is
                // used, and a null stream still reserves the name.
                if (!filenames.Contains(fileName))
                {
                  filenames.Add(fileName);
                  if (stream != null)
                  {
                    memoryDataFiles.Add(new MemoryDataFile(fileName, stream));
                  }
                }
              }
            }
          }
        }
        }
      }
    }

    /// <summary>
    /// Check webvisu download for existing user manager file
    /// </summary>
    /// <param name="stFile"></param>
    private bool CheckForExistingUserMgmtFile(string stFile, IProgressCallback callback)
    {
      // Returns true when the file should be sent: the runtime visu folder's listing does not
      // contain it, or the listing failed or was cancelled.
      bool downloadUsermgmt = true;
      IProgressCallback cb = callback;
      // Get device guid
      Guid guidDev = this.DeviceGuid;
      // Get runtime path of the Visu object
      string stRuntimePath = DownloadTransferHelper.GetDefaultVisuDir(guidDev);
      string stTargetFilename = stFile.ToLowerInvariant();
      IDirInfo[] fileInfoArray = null;
      // Create Visu directory
      this._onlineDevice = APEnvironment.OnlineMgr.GetOnlineDevice(guidDev) as PELTELOR.ElreVia.Core.Online.IOnlineDevice3;
      // The device found for the manager's device guid also replaces _onlineDevice, which Download
      // reuses later.
      IDirectoryFunctionService dirFunctionService = this._onlineDevice.CreateDirFunctionService();
      cb.TaskProgress(Strings.ReadingFileInfo);

      IAsyncResult asyncResult = dirFunctionService.BeginGetDirectoryInfos(null, null, stRuntimePath, true);
      try
      {
        // Polls every 100 ms while pumping UI messages so the progress dialog stays responsive; an
        // abort request cancels the query, and the catch turns any failure into a null listing.
        while (asyncResult.IsCompleted == false)
        {
          if (cb.Aborting)
          {
            dirFunctionService.CancelGetDirectoryInfo(asyncResult);
          }

          Application.DoEvents();
          Thread.Sleep(100);
        }

        fileInfoArray = dirFunctionService.EndGetDirectoryInfo(asyncResult);
      }
      catch (Exception)
      {
        fileInfoArray = null;
      }
      finally
      {
        if (fileInfoArray != null)
        {
          cb.NextTask(stTargetFilename, -1, string.Empty);
          foreach (IDirInfo fileInfo in fileInfoArray)
          {
            // Device entry names are compared with the lower-cased target file name using exact
            // string equality.
            if (fileInfo.Name == Path.GetFileName(stTargetFilename).Replace("\\", "/"))
            {
              downloadUsermgmt = false;
            }
          }
        }

      }
      return downloadUsermgmt;
    }

    private System.IO.Stream GetUserMgmtUserStream(IVisuUserManagement UserMgmt, IVisuUserList UserList)
    {
      //Get Memory Stream
      System.IO.Stream str = new ChunkedMemoryStream();
      System.IO.StreamWriter sw = null;
      sw = new System.IO.StreamWriter(str, System.Text.Encoding.Unicode);
      // Newline, linefeed in strings are not stored
      IVisuGroupList visuGroupList = UserMgmt.GetGroups();
      UserList.Dump(sw, visuGroupList, UserMgmt);

      sw.Flush();
      str.Flush();

      return str;
    }

    private bool DownloadStream(IProgressCallback cb, System.IO.Stream downloadStream, string stLocalFileName, string stTargetFileName, out bool bAborted)
    {
      // Transfers one stream to the device and reports progress until the asynchronous download
      // completes. It returns false on abort or exception, and it always closes the given stream,
      // so callers must not use that stream afterwards.
      DownloadProgress downproMemory = default(DownloadProgress);
      long ulDownloadSize = 0;
      long ulTotalSize = -1;
      long lwLength = 0;

      bAborted = false;
      bool retVal = true;

      // The task length is the stream length in bytes, cast to int.
      cb.NextTask(stLocalFileName, (int)downloadStream.Length, " bytes");
      IFileDownload2 fileDownload = this._onlineDevice.CreateFileDownload(downloadStream, stTargetFileName) as IFileDownload2;

      // Checked transfer is switched off wherever the transfer object supports it.
      if (fileDownload is PELTELOR.ElreVia.Core.Online.ICheckedFileTransfer)
        ((PELTELOR.ElreVia.Core.Online.ICheckedFileTransfer)fileDownload).DisableCheckedFileTransfer();

      IAsyncResult ar = fileDownload.BeginDownload(true, null, null);
      try
      {
        // Waits in 10 ms steps and processes UI messages between them.
        while (ar.AsyncWaitHandle.WaitOne(10, false) == false)
        {
          // Get informations about progress of download
          fileDownload.GetProgress(ar, ref downproMemory, ref ulDownloadSize, ref ulTotalSize);

          // Test if first part of memory stream get downloaded
          switch (downproMemory)
          {
            case DownloadProgress.Init:
              {
                cb.TaskProgress("Initialize", 0);
              }
              break;

            case DownloadProgress.Download:
              {
                // Test if first part of memory stream get downloaded
                // Incremental progress
                cb.TaskProgress("Download", (int)(ulDownloadSize - lwLength));
                // Progress is reported as the growth since the previous poll: totals of 4096 and
                // then 10240 bytes give steps of 4096 and 6144.
                lwLength = ulDownloadSize;
              }
              break;

            case DownloadProgress.Close:
              {
                cb.TaskProgress("Finish", 0);
              }
              break;
          }

          // Abort pending
          if (cb.Aborting)
          {
            // Cancel may be requested on several polls before the wait ends, and the result stays
            // false.
            retVal = false;
            fileDownload.CancelDownload(ar);
            bAborted = true;
          }

          Application.DoEvents();
        }

        // Only transfer objects implementing IFileDownload3 can report that the target already had
        // the file; only then is _anyDownloaded set.
        IFileDownload3 fileDownload3 = fileDownload as IFileDownload3;
        if (fileDownload3 != null)
        {
          if (!fileDownload3.AlreadyUpToDate)
            this._anyDownloaded = true;
        }
      }
      catch (Exception ex)
      {
        APEnvironment.MessageService.Error(ex.Message, "VisualObject");
        retVal = false;
      }
      finally
      {
        // Bugfix: 17023: Cleanup memory after memory download.
        downloadStream.Close();
      }

      // Finish downloading
      fileDownload.EndDownload(ar);

      return retVal;
    }

    private string GetTargetFilename(string runtimePath, string fileNameOrPath, bool syncTransferSupported)
    {
      // Example: runtime path 'visu' and file 'C:\Img\Logo.PNG' give 'logo.png' with synchronized
      // transfer and 'visu/logo.png' without it, since backslashes become slashes and the name is
      // lower-cased.
      string stTargetFileName = syncTransferSupported
        ? Path.GetFileName(fileNameOrPath)
        : Path.Combine(runtimePath, Path.GetFileName(fileNameOrPath));
      return stTargetFileName.Replace("\\", "/").ToLowerInvariant();
    }

    private bool DownloadFile(IProgressCallback cb, string stLocalFileName, string stRuntimePath, string stFile, ref bool bWasReadOnly, bool syncTransferSupported, out bool bAborted)
     {
      // Hands an existing local file to DownloadStream or to the substituted processor and returns
      // true; a missing file returns false with bAborted false. A read-only file has its flag
      // cleared first, and bWasReadOnly tells the caller.
      System.IO.Stream str = null;
      string stTargetFileName = this.GetTargetFilename(stRuntimePath, stFile, syncTransferSupported);

      FileInfo fi = new FileInfo(stLocalFileName);

      if (fi.Exists)
      {
        bWasReadOnly = fi.IsReadOnly;
        if (bWasReadOnly)
        {
          fi.IsReadOnly = false;
        }

        // The stream is handed on; DownloadStream closes it when it finishes.
        str = new AuthFileStream(stLocalFileName, FileMode.Open);

        if (_visuDownloadProcessor == null)
        {
          DownloadStream(cb, str, stLocalFileName, stTargetFileName, out bAborted);
        }
        else
        {
          _visuDownloadProcessor.ProcessStream(cb, str, stLocalFileName, stTargetFileName, out bAborted);
        }

        return true;
      }

      bAborted = false;
      return false;
    }

    /// <summary>
    /// Split string into filename and path.
    /// </summary>
    /// <param name="stPath">Path data.</param>
    /// <param name="stLocalPath">Local path</param>
    /// <param name="stTargetPath">Target path</param>
    private static void SplitFilePath(string stPath, out string stLocalPath, out string stTargetPath)
    {
      // Example: 'C:\jars\content.jar|ext.jar' gives local 'C:\jars\content.jar' and target
      // 'ext.jar'; without '|', both are the whole string. A '|' at position zero is not a
      // separator, and anything after a second '|' is dropped.
      Debug.Assert(stPath != null, "stPath != null");
      if (stPath.IndexOf('|') > 0)
      {
        string[] st = stPath.Split('|');

        stLocalPath = st[0];
        stTargetPath = st[1];
      }
      else
      {
        stLocalPath = stTargetPath = stPath;
      }
    }

    #region Properties
    /// <summary>
    /// Gets the device guid.
    /// </summary>
    internal Guid DeviceGuid
    {
      get
      {
        // Walks up from the manager's parent: that parent's own parent and its ancestors are
        // searched for the first device object, whose guid is returned. Guid.Empty is returned
        // when the manager has no parent or there is no device ancestor.
        Guid guidDevice = Guid.Empty;
        if (this.VisuMgrMetaObject.ParentObjectGuid != Guid.Empty)
        {
          IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(this.VisuMgrMetaObject.ProjectHandle, this.VisuMgrMetaObject.ParentObjectGuid);
          if (typeof(IApplicationObject).IsAssignableFrom(mos.ObjectType))
            guidDevice = mos.ObjectGuid;
          mos = APEnvironment.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, mos.ParentObjectGuid);
          while (!typeof(IDeviceObject).IsAssignableFrom(mos.ObjectType))
          {
            if (mos.ParentObjectGuid == Guid.Empty)
              return Guid.Empty;
            mos = APEnvironment.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, mos.ParentObjectGuid);
          }
          guidDevice = mos.ObjectGuid;
        }

        return guidDevice;
      }
    }

    private MemoryDataFile CreateImagePoolCollection(bool containsTargetvisu)
    {
      // Builds '<application>.ImagePoolCollection.csv' with one line per item that has an ID, in
      // pool search order over global and library pools: pool name; namespace, or a single space
      // if none; item ID; lower-cased target file name.
      string fileName = this._vmo.ApplicationName + ".ImagePoolCollection" + ".csv";

      IImagePoolSearcher2 imagePoolSearcher = APEnvironment.CreateImagePoolSearcher();
      imagePoolSearcher.Initialize(this.VisuMgrMetaObject.ProjectHandle, this.VisuMgrMetaObject.ObjectGuid, false);
      imagePoolSearcher.LookInGlobalImagePool = true;
      imagePoolSearcher.LookInLibraries = true;
      IEnumerable<IMetaObjectStub> fileList = this.RemovePoolImagePoolIfNecessary(this.VisuMgrMetaObject.ProjectHandle, imagePoolSearcher.GetImagePoolStubsInSearchOrder());
      Guid guidAppl = this._vmo.ApplicationGuid;

      StringBuilder cs = new StringBuilder();
      TargetVisualizationImageFormats targetVisuImageFormats = new TargetVisualizationImageFormats(this.VisuMgrMetaObject);
      string extension = targetVisuImageFormats.SVGReplacementExtension;
      // Rasterized SVG items are listed with the replacement extension, or as 'svg' when both
      // originals and converted images are transferred.
      if (this._vmo._ViewSettings.TransferSvgAndConvertedImages)
      {
        extension = "svg";
      }

      foreach (IMetaObjectStub mos in fileList)
      {
        if (typeof(IImagePoolObject).IsAssignableFrom(mos.ObjectType))
        {
          IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid);
          IImagePoolObject imagePoolObject = (IImagePoolObject)mo.Object;

          string compileContext = _namespaceSearcher.Value.GetNamespaceFromProject(this.VisuMgrMetaObject.ProjectHandle, guidAppl, mo.ProjectHandle);
          if (string.IsNullOrEmpty(compileContext))
          {
            compileContext = " ";
          }

          for (int iPos = 0; iPos < imagePoolObject.Count; ++iPos)
          {
            IImagePoolItem imagePoolItem = imagePoolObject.GetImagePoolItem(iPos);

            if (!string.IsNullOrEmpty(imagePoolItem.ID))
            {
              // FileID holds '|'-separated parts, and items without a second part are left out.
              // Example: a second part 'Images\Logo.SVG' is listed as 'logo.svg', or as 'logo.png'
              // when it is rasterized with a 'png' replacement.
              string[] strFileNameStrings = imagePoolItem.FileID.Split('|');
              if (1 < strFileNameStrings.Length)
              {
                string fileDownloadByTargetVisu = Path.GetFileName(strFileNameStrings[1]).ToLowerInvariant();
                IFileReference fr = Utilities.GetFileReferenceByItem(imagePoolItem, imagePoolObject.MetaObject.ProjectHandle, imagePoolObject.MetaObject.ObjectGuid);
                if (fr != null && HaveToRasterImage(targetVisuImageFormats, containsTargetvisu, fr) == true)
                {
                  fileDownloadByTargetVisu = Path.ChangeExtension(fileDownloadByTargetVisu, extension);
                }

                cs.AppendFormat("{0};{1};{2};{3};\r\n", mo.Name, compileContext, imagePoolItem.ID, fileDownloadByTargetVisu);
              }
            }
          }
        }
      }

      // Wenn keine Imagepool Datei gefunden wird, gibt es ein Fehler beim downloaden, daher
      // auch Text reinschreiben, sonst auch Fehler bei V3.5 < 4 Targets 
      if (cs.ToString().Length <= 0)
      {
        cs.Append("Empty imagepool collection...");
      }

      // Line breaks are CRLF, and the text is stored as UTF-8.
      return new MemoryDataFile(fileName, System.Text.Encoding.UTF8.GetBytes(cs.ToString().ToCharArray()));
    }

    private IEnumerable<IMetaObjectStub> RemovePoolImagePoolIfNecessary(int downloadProjectHandle, IMetaObjectStub[] imagePools)
    {
      Debug.Assert(imagePools != null, "imagePools != null");
      // Lazily yields the pools unchanged, except that a parentless '__VisualizationStyle' pool of
      // the download project is dropped when that project also has one with a parent. The check
      // loop runs when enumeration starts, not at the call.
      bool hasVisualizationStyle = false;
      foreach (IMetaObjectStub mos in imagePools)
      {
        if (mos.ProjectHandle == downloadProjectHandle && mos.Name == "__VisualizationStyle" && mos.ParentObjectGuid != Guid.Empty)
        {
          hasVisualizationStyle = true;
          break;
        }
      }
      foreach (IMetaObjectStub mos in imagePools)
      {
        if (hasVisualizationStyle && mos.ProjectHandle == downloadProjectHandle && mos.ParentObjectGuid == Guid.Empty && mos.Name == "__VisualizationStyle")
        {
          continue;
        }
        yield return mos;
      }
    }

    /// <summary>
    /// Get target PLC IP/URL for configured START-Visualisation
    /// </summary>
    /// <param name="mosDev">Device to use for the target address.</param>
    /// <returns>PLC address.</returns>
    private string GetDeviceCommAddress(IMetaObjectStub mosDev)
    {
      // Returns the device's communication address as text, or an empty string when none is set.
      if (mosDev == null)
      {
        throw new ArgumentNullException("mosDev");
      }

      IDeviceObject dev = (IDeviceObject)(APEnvironment.ObjectMgr.GetObjectToRead(mosDev.ProjectHandle, mosDev.ObjectGuid).Object);
      if (dev.CommunicationSettings.Address != null)
        return dev.CommunicationSettings.Address.ToString();
      else
        return string.Empty;
    }

    /// <summary>
    /// Normalize a given filename for the Web Visualisation start file.
    /// </summary>
    /// <param name="filename">Filename to normalize</param>
    /// <returns>Normalized filename</returns>
    private static string NormalizeWebvisuStartFile(string filename)
    {
      // Examples: null or empty gives 'webvisu.htm', 'start' gives 'start.htm', 'start.html' is
      // kept, and 'start.php' becomes 'start.php.htm'. The extension test is case-sensitive.
      if (string.IsNullOrEmpty(filename))
      {
        filename = "webvisu.htm";
      }
      if (filename.Contains(".") && !filename.EndsWith(".htm") && !filename.EndsWith(".html"))
      {
        // special case, file name already extended by a different extension.
        filename += ".htm";
      }
      else if (!filename.Contains("."))
      {
        filename += ".htm";
      }

      return filename;
    }

    private void CollectWebvisuHtmFilesForClient(WebVisuClientInfo webvisuClient, List<string> lstFiles, List<MemoryDataFile> memoryDataFiles, IEnumerable<WebvisuExtension> extensions)
    {
      Debug.Assert(webvisuClient != null, "webvisuClient != null");
      Debug.Assert(lstFiles != null, "lstFiles != null");
      Debug.Assert(memoryDataFiles != null, "memoryDataFiles != null");
      Debug.Assert(extensions != null, "extensions != null");

      // Jar-based clients get an applet page; all others get a script page plus a JSON
      // configuration file.
      if (webvisuClient.ClientWebVisu)
      {
        this.CollectWebvisuClientHtmFile(webvisuClient, lstFiles, memoryDataFiles);
        return;
      }

      this.CollectWebvisuTargetHtmFilesForClient(webvisuClient, memoryDataFiles, extensions);
    }

    /// <summary>
    /// Construct the HTML-file containing the instartiation of the webvisu for the webvisuClient (for Target-WebVisu)
    /// </summary>
    /// <param name="webvisuClient">Webvisu-Client to construct HTML file for.</param>
    /// <param name="normalizedFilename">Normalized filename of HTML file.</param>
    /// <param name="extensions">List of Webvisu-Extensions.</param>
    /// <returns>File stream with content of HTML file.</returns>
    private MemoryDataFile GenerateWebvisuTargetHtmFile(WebVisuClientInfo webvisuClient, string normalizedFilename, IEnumerable<WebvisuExtension> extensions)
    {
      Debug.Assert(webvisuClient != null, "webvisuClient != null");
      Debug.Assert(extensions != null, "extensions != null");

      // Construct HTML file
      const string jsfilename = "webvisu.js";

      // Fills a fixed HTML template that loads webvisu.js and each extension script and starts the
      // client on two stacked canvases. The canvas is 700x500 and resizable unless the client uses
      // a fixed size.
      int width = 700;
      int height = 500;
      string resizable = "true";
      if (webvisuClient.ViewSettings.ClientSizeMode == VisualClientSizeMode.FixedSize)
      {
        width = webvisuClient.ViewSettings.ClientSize.Width;
        height = webvisuClient.ViewSettings.ClientSize.Height;
        resizable = "false";
      }

      var stringBuilder = new StringBuilder();

      foreach (var extension in extensions)
      {
        stringBuilder.AppendLine(String.Format("<script language=\"javascript\" src=\"{0}\"></script>", extension.FileName));
      }

      const string template = @"<!DOCTYPE html>
<html>
<head>
	<meta http-equiv=""content-type"" content=""text/html;charset=UTF-8"" />
	<script language=""javascript"" src=""{0}""></script>
	{1}
</head>
<body onload=""new Webvisu('background', 'foreground', {2})"">
	<div style=""position: absolute; left: 0px; top: 0px;"">
		<canvas id=""background"" width=""{3}"" height=""{4}"" style=""position: absolute; left: 0px; top: 0px; z-index: 100;"">Webvisu not supported due to missing browser feature HTML5-Canvas</canvas>
		<canvas id=""foreground"" width=""{3}"" height=""{4}"" style=""position: absolute; left: 0px; top: 0px; z-index: 200;"">Webvisu not supported due to missing browser feature HTML5-Canvas</canvas>
	</div>
</body>
</html>
";

      // Placeholders: {0} script file, {1} extension script tags, {2} resizable flag passed to the
      // client constructor, {3} and {4} width and height.
      var contents = String.Format(template, jsfilename, stringBuilder.ToString(), resizable, width, height);

      return new MemoryDataFile(normalizedFilename, System.Text.Encoding.UTF8.GetBytes(contents.ToCharArray()));
    }

    /// <summary>
    /// Create HTML files for given webvisu target clients.
    /// </summary>
    /// <param name="webvisuClient">Webvisu target client.</param>
    /// <param name="memoryDataFiles">List to add memory stream to for HTML files.</param>
    /// <param name="extensions">List of Webvisu-Extensions</param>
    private void CollectWebvisuTargetHtmFilesForClient(WebVisuClientInfo webvisuClient, List<MemoryDataFile> memoryDataFiles, IEnumerable<WebvisuExtension> extensions)
    {
      Debug.Assert(webvisuClient != null, "webvisuClient != null");
      Debug.Assert(memoryDataFiles != null, "memoryDataFiles != null");

      // Normalize filename
      string normalizedFilename = NormalizeWebvisuStartFile(webvisuClient.ViewSettings.HtmFileName);

      // Construct HTML file
      MemoryDataFile htmFile = this.GenerateWebvisuTargetHtmFile(webvisuClient, normalizedFilename, extensions);
      memoryDataFiles.Add(htmFile);

      // Create config file
      string address = string.Empty;
      // The controller address for the configuration comes from the owning device, or stays empty
      // when there is none.
      IMetaObjectStub device = this._vmo.GetOwningDevice();
      if (device != null)
      {
        address = GetDeviceCommAddress(device);
      }
      // Direct cast: the client's view settings must implement IWebVisualizationViewSettings3,
      // otherwise an InvalidCastException is thrown.
      var vm10 = (IWebVisualizationViewSettings3)webvisuClient.ViewSettings;
      bool hasKeyboard = false;
      // The keyboard flag is true only for the All operation type.
      if (vm10.ClientOperationType == eDefaultInputSetting.All)
      {
        hasKeyboard = true;
      }
      bool touchHandlingActive = false;
      var vm9 = this._vmo.ViewSettings as IVisualManagerViewSettings9;
      if (vm9 != null)
      {
        touchHandlingActive = vm9.TouchHandlingActive;
      }
      bool scaleIsotropic = false;
      var wvs4 = webvisuClient.ViewSettings as IWebVisualizationViewSettings4;
      if (wvs4 != null)
      {
        scaleIsotropic = wvs4.ScaleTypeIsotropic;
      }
      bool fitDialogs = false;
      var scvs5 = webvisuClient.ViewSettings as ICommonVisualizationClientViewSettings5;
      // Dialog scaling is enabled only together with BestFit.
      if (scvs5 != null && webvisuClient.ViewSettings.BestFit)
      {
        fitDialogs = scvs5.UseScalingOptionsForDialogs;
      }
      // The configuration sits next to the start page: 'webvisu.htm' gives 'webvisu.cfg.json'.
      normalizedFilename = Path.ChangeExtension(normalizedFilename, "cfg.json");
      // Doubled braces produce literal braces in String.Format; placeholders {0} to {9} are filled
      // in the order listed below.
      const string template = @"
{{
	""UpdateRate"": {0},
	""PlcAddress"": ""{1}"",
	""UseLocalHost"": true,
	""Application"": ""{2}"",
	""StartVisu"": ""{3}"",
	""BestFit"": {4},
	""LogLevel"": ""INFO"",
	""CommBufferSize"": {5},
    ""HasKeyboard"": {6},
    ""TouchHandlingActive"": {7},
    ""ScaleTypeIsotropic"": {8},
    ""BestFitForDialogs"": {9}
}}";
      var contents = String.Format(template,
        webvisuClient.ViewSettings.UpdateRate,
        address,
        this._vmo.ApplicationName,
        webvisuClient.ViewSettings.StartVisu,
        JsonBoolString(webvisuClient.ViewSettings.BestFit),
        webvisuClient.ViewSettings.CommBufferSize,
        JsonBoolString(hasKeyboard),
        JsonBoolString(touchHandlingActive),
        JsonBoolString(scaleIsotropic),
        JsonBoolString(fitDialogs)
      );
      memoryDataFiles.Add(new MemoryDataFile(normalizedFilename, System.Text.Encoding.UTF8.GetBytes(contents.ToCharArray())));
    }
    
    private static string JsonBoolString(bool value)
    {
      // bool.ToString yields 'True' or 'False', which JSON does not accept, so lower-case literals
      // are written instead.
      return value ? "true" : "false";
    }

    /// <summary>
    /// Construct the HTML-file containing the instartiation of the webvisu for the webvisuClient (for Client-WebVisu)
    /// </summary>
    /// <param name="webvisuClient">Webvisu-Client to construct HTML file for.</param>
    /// <param name="lstFiles">List to add necessary files to "htm" file.</param>
    /// <param name="memoryDataFiles">List to add memory stream to for "htm" file.</param>
    private void CollectWebvisuClientHtmFile(WebVisuClientInfo webvisuClient, List<string> lstFiles, List<MemoryDataFile> memoryDataFiles)
    {
      // Builds the applet start page for a jar-based client. Archive names and cache versions come
      // from the jar entries already in lstFiles, and a missing or unknown start visualization is
      // stored as a warning instead of stopping the build.
      Debug.Assert(webvisuClient != null, "webvisuClient != null");
      Debug.Assert(lstFiles != null, "lstFiles != null");
      Debug.Assert(memoryDataFiles != null, "memoryDataFiles != null");

      // Determine path for Web Visu jar archive
      string stHTML = webvisuClient.ViewSettings.HtmFileName;
      string stPath = string.Empty;
      string stExtensions = string.Empty;

      // By default the applet fills 99% of the page; a fixed client size sets pixel dimensions
      // instead.
      string stSize = string.Format("width=\"99%\" height=\"99%\"");
      if (webvisuClient.ViewSettings.ClientSizeMode == VisualClientSizeMode.FixedSize)
        stSize = string.Format("width=\"{0}\" height=\"{1}\"", webvisuClient.ViewSettings.ClientSize.Width, webvisuClient.ViewSettings.ClientSize.Height);

      IMetaObjectStub device = this._vmo.GetOwningDevice();
      if (device != null)
      {
        stPath = this.GetDeviceCommAddress(device);
      }

      stHTML = NormalizeWebvisuStartFile(stHTML);

      // Choose Jar archive
      JarFile[] jarFiles = JarFile.ExtractJarFiles(lstFiles);

      // get profile extensions
      IVisualizationProfile[] visuExtensions = APEnvironment.VisualizationProfileMgr.ActiveExtensions;
      if (visuExtensions != null)
      {
        bool bFirst = true;
        foreach (IVisualizationExtension vext in visuExtensions)
        {
          // Extension names are joined with '|', so 'A' and 'B' give 'A|B', and wrapped in an
          // EXTENSIONS parameter only when the result is non-empty.
          stExtensions += (bFirst ? "" : "|") + vext.Name;
          bFirst = false;
        }
        if (!string.IsNullOrEmpty(stExtensions))
        {
          stExtensions = string.Format("<param name=\"EXTENSIONS\" value=\"{0}\">", stExtensions);
        }
      }

      // Knowns and provides information if HTML/JAVA Visu starts with a visualisation
      // file or just with the management visualisation
      if (string.IsNullOrEmpty(webvisuClient.ViewSettings.StartVisu))
      {
        WebVisuMessage message = new WebVisuMessage(Utilities.NoStartVisuDisplayArbitrary, Severity.Warning, webvisuClient.ClientObjectGuid, webvisuClient.ClientObjectProjectHandle, 1);
        APEnvironment.MessageStorage.AddMessage(APEnvironment.VisualMessageCategory, message);
      }
      else
      {
        CompatibilityCachingVisualizationAlgorithmHelper visuAlgorithmHelper = new CompatibilityCachingVisualizationAlgorithmHelper();
        int unUsed;
        Guid guidUnUsed;
        // Only the found flag is used; the out values are discarded.
        bool visuFound = visuAlgorithmHelper.FindVisualization(webvisuClient.ViewSettings.StartVisu, this.VisuMgrMetaObject.ProjectHandle, this._vmo.ApplicationGuid, out unUsed, out guidUnUsed);
        if (!visuFound)
        {
          WebVisuMessage message = new WebVisuMessage(Utilities.InvalidStartVisuDisplayArbitrary(webvisuClient.ViewSettings.StartVisu), Severity.Warning, webvisuClient.ClientObjectGuid, webvisuClient.ClientObjectProjectHandle, 1);
          APEnvironment.MessageStorage.AddMessage(APEnvironment.VisualMessageCategory, message);
        }
      }

      // WebVisu-Type
      const string visuType = "Client";

      // Get AntiAliasing
      int antiAliasingForDrawingDevice = 0;
      ICommonVisualizationClientViewSettings2 visuViewSettings = webvisuClient.ViewSettings as ICommonVisualizationClientViewSettings2;
      if (visuViewSettings != null)
      {
        // Anti-aliasing is passed as 2 when enabled and 0 otherwise.
        if (visuViewSettings.AntiAliasing)
          antiAliasingForDrawingDevice = 2; // default value 2.
      }

      // Get if WebvisuStartVisu param value is set to AVT
      // Adds AVT param value to HTML file, if so
      string strUseAVTParam = string.Empty;
      String strAutoTestWebServerPort = Environment.GetEnvironmentVariable("VISUAUTOTESTWEBSERVERPORT");
      if (APEnvironment.Profile.GetVersionConstraint(Guids.TestDrvVisualization) != null && !string.IsNullOrEmpty(strAutoTestWebServerPort))
      {
        strUseAVTParam = string.Format("<param name=\"AUTOTESTWEBSERVERPORT\" value=\"{0}\">", strAutoTestWebServerPort);
      }

      // Archive names and cache versions are joined with commas in the same order, so the n-th
      // version belongs to the n-th archive.
      string stArchiveNames = string.Join(",",
          Array.ConvertAll(jarFiles, jar => jar.TargetFileName));

      string stCacheVersions = string.Join(",",
          Array.ConvertAll(jarFiles, jar => jar.CacheVersion));

      // Create HTML File
      System.Text.StringBuilder strHTML = new System.Text.StringBuilder();
      // Placeholders: {0} start visu, {1} application, {2} address, {3} update rate, {4} buffer
      // size, {5} best fit (written as True/False), {6} size attributes, {7} archives, {8} type,
      // {9} anti-aliasing, {10} extensions, {11} auto-test port, {12} cache versions.
      strHTML.Append(string.Format(@"<HTML>
            <HEAD>
            <TITLE>ElreVia WebVisualization</TITLE>
	        <style type=""text/css"">
	        body
	        {{
  		        margin: 0;
  		        padding: 0;
	        }}
   	        </style>
            </HEAD>
            <BODY>
            <APPLET CODEBASE=. CODE=PELTELOR/ElreVia/WebVisu/WebVisu.class name=""WebVisu"" {6} id=""webvisuappletV3"">
            <param name=""archive"" value=""{7}"">
			<param name=""cache_archive"" VALUE=""{7}"">
			<param name=""cache_version"" VALUE=""{12}"">
            <param name=""STARTVISU"" value=""{0}"">
            <param name=""APPLICATION"" value=""{1}"">
            <param name=""PLCADDRESS"" value=""{2}"">
            <param name=""USELOCALHOST"" value=""TRUE""> 
            <param name=""UPDATERATE"" value=""{3}"">
            <param name=""COMMBUFFERSIZE"" value=""{4}"">
            <param name=""BESTFIT"" value=""{5}"">
            <param name=""WEBVISUTYPE"" value=""{8}"">
            <param name=""ANTIALIASING"" value=""{9}"">
            {10}
			{11}
            </APPLET> 
            </BODY>
</HTML>", webvisuClient.ViewSettings.StartVisu, this._vmo.ApplicationName, stPath, webvisuClient.ViewSettings.UpdateRate.ToString(), webvisuClient.ViewSettings.CommBufferSize, webvisuClient.ViewSettings.BestFit, stSize, stArchiveNames, visuType, antiAliasingForDrawingDevice, stExtensions, strUseAVTParam, stCacheVersions));
      memoryDataFiles.Add(new MemoryDataFile(stHTML, System.Text.Encoding.UTF8.GetBytes(strHTML.ToString().ToCharArray())));
    }


    #endregion

    #region ---- IVisuDownloadProcessor interface ----

    public bool ProcessStream(IProgressCallback cb, System.IO.Stream downloadStream, string stLocalFileName, string stTargetFileName, out bool bAborted)
    {
      // Forwards to DownloadStream, so passing this instance as the processor behaves like the
      // parameterless Download.
      return DownloadStream(cb, downloadStream, stLocalFileName, stTargetFileName, out bAborted);
    }

    #endregion

    #region Helper classes

    /// <summary>
    /// This class is a helper class for duplicate checking of imagepool items. It hides the differences between checking a duplicate imagepool item from a stream or
    /// from a local file.
    /// </summary>
    private class DownloadFilesChecker
    {
      private class ImageTupleReader
      {
        /// <summary>
        /// Item1 is the image's file path and Item2 its memory file; when Item2 is null the bytes
        /// are read from the file.
        /// </summary>
        private Tuple<string, MemoryDataFile> _imageTuple;

        public ImageTupleReader(Tuple<string, MemoryDataFile> imageTuple)
        {
          _imageTuple = imageTuple;
        }

        public long StreamLength()
        {
          if(_imageTuple.Item2 == null)
          {
            using (var fs = new AuthFileStream(_imageTuple.Item1, FileMode.Open, FileAccess.Read))
            {
              using (var binReader = new BinaryReader(fs))
              {
                return binReader.BaseStream.Length;
              }
            } // using FileStream
          }
          else
          {
            return _imageTuple.Item2.Stream.Length;
          }
        }

        public byte[] ReadStream()
        {
          // The array is sized by StreamLength, which opens the file again for local images.
          var bytes = new byte[StreamLength()];
          if(_imageTuple.Item2 == null)
          {
            using (var fs = new AuthFileStream(_imageTuple.Item1, FileMode.Open, FileAccess.Read))
            {
              using (var binReader = new BinaryReader(fs))
              {
                binReader.BaseStream.Read(bytes, 0, (int)StreamLength());
              }
            } // using FileStream
          }
          else
          {
            _imageTuple.Item2.Stream.Read(bytes, 0, (int)StreamLength());
            // The memory stream is rewound after reading so the later download sees it from the
            // start.
            _imageTuple.Item2.Stream.Seek(0, SeekOrigin.Begin);
          }
          return bytes;
        } // ReadStream
      } // class ImageTupleReader

      /// <summary>
      /// Maps a target file name to every image registered under it, each with its item, owning
      /// pool and (path, memory file) pair.
      /// </summary>
      private Dictionary<string, List<Triple<IImagePoolItem3, IMetaObject, Tuple<string, MemoryDataFile>>>> dicFilenames = new 
        Dictionary<string, List<Triple<IImagePoolItem3, IMetaObject, Tuple<string, MemoryDataFile>>>>();


      public void Add(string filename, IImagePoolItem3 item3, IMetaObject mo, string filepath, MemoryDataFile memoryDataFile)
      {
        // Duplicate names are expected: every Add appends, and CheckFilenames sorts them out
        // later.
        if (dicFilenames.ContainsKey(filename))
        {
          dicFilenames[filename].Add(new Triple<IImagePoolItem3, IMetaObject, Tuple<string, MemoryDataFile>>(item3, mo, 
            Tuple.Create(filepath, memoryDataFile)));
        }
        else
        {
          var l = new List<Triple<IImagePoolItem3, IMetaObject, Tuple<string, MemoryDataFile>>>()
          {
            new Triple<IImagePoolItem3, IMetaObject, Tuple<string, MemoryDataFile>>(item3, mo, Tuple.Create(filepath, memoryDataFile))
          };
          dicFilenames[filename] = l;
        }
      }

      public void CheckFilenames()
      {
        // Must run after all Add calls: it first drops names used once, then names whose images
        // are all identical, and warns about every image of each name that remains.
        RemoveNonDuplicates();
        RemoveUnproblematicDuplicates();
        // only problematic duplicates left:
        foreach (var filename in dicFilenames.Keys)
        {
          foreach (var itemTuple in dicFilenames[filename])
          {
            // The item id's low 16 bits are shifted into the upper half of the message's position
            // value: item id 3 gives 196608 (0x30000).
            long l = ((long)itemTuple.first.ItemId & 0xffff) << 16;
            APEnvironment.MessageStorage.AddMessage(APEnvironment.VisualMessageCategory, new VisualMessage(
              itemTuple.second.ObjectGuid, itemTuple.second.ProjectHandle, string.Format(Strings.NonUniqueImageFilename_Warning, itemTuple.first.ID, filename), Severity.Warning, 0, l)
              );  
          }
        }
      }

      private void RemoveNonDuplicates()
      {
        // Keys are copied to an array so entries can be removed while iterating.
        foreach (var k in dicFilenames.Keys.ToArray())
        {
          if (dicFilenames[k].Count <= 1)
          {
            dicFilenames.Remove(k);
          }
        }
      }

      private void RemoveUnproblematicDuplicates()
      {
        foreach (var k in dicFilenames.Keys.ToArray())
        {
          bool unproblematicDuplicate = true;
          var imageList = dicFilenames[k];
          // A name is kept only if some pair of its images differs; the comparison stops at the
          // first differing pair.
          for (int iA = 0; iA < imageList.Count; ++iA)
          {
            var imageA = imageList[iA].third;
            for (int iB = iA + 1; iB < imageList.Count; ++iB)
            {
              var imageB = imageList[iB].third;
              unproblematicDuplicate = SameImage(imageA, imageB);
              if (!unproblematicDuplicate)
              {
                break;
              }
            }
            if (!unproblematicDuplicate)
            {
              break;
            }
          }
          if (unproblematicDuplicate)
          {
            dicFilenames.Remove(k);
          }
        }
      }

      private bool SameImage(Tuple<string, MemoryDataFile> imageTupleA, Tuple<string, MemoryDataFile> imageTupleB)
      {
        // Two entries with the same non-empty path count as equal without reading any bytes;
        // otherwise the lengths are compared first, and bytes are read only when they match.
        if (!string.IsNullOrEmpty(imageTupleA.Item1) && !string.IsNullOrEmpty(imageTupleB.Item1) && imageTupleA.Item1.Equals(imageTupleB.Item1))
        {
          return true;
        }

        ImageTupleReader itrA = new ImageTupleReader(imageTupleA);
        ImageTupleReader itrB = new ImageTupleReader(imageTupleB);
        if (itrA.StreamLength() != itrB.StreamLength())
        {
          return false;
        }
        // We compare by reading streams into a byte array and compare this
        return SameByteArrays(itrA.ReadStream(), itrB.ReadStream());
      }

      private bool SameByteArrays(byte[] arrayA, byte[] arrayB)
      {
        // Byte-by-byte equality; arrays of different lengths are unequal.
        if (arrayA.Length != arrayB.Length)
        {
          return false;
        }
        for (int iByte = 0; iByte < arrayA.Length; ++iByte)
        {
          if (arrayA[iByte] != arrayB[iByte])
          {
            return false;
          }
        }
        return true;
      }
    } // class DownloadFileChecker

    /// <summary>
    /// Handling of jar files
    /// </summary>
    private class JarFile
    {
      private string _stLocalPath;
      private string _stTargetFileName;

      public static JarFile[] ExtractJarFiles(IEnumerable<string> files)
      {
        Debug.Assert(files != null, "files != null");
        // Keeps only entries whose local path ends in 'jar', ignoring case, and stores the
        // lower-cased target file name: 'C:\x\Content.jar|Ext.JAR' gives target 'ext.jar'.
        List<JarFile> lstEntries = new List<JarFile>();

        foreach (string stEntry in files)
        {
          string stLocalPath, stTargetPath;
          SplitFilePath(stEntry, out stLocalPath, out stTargetPath);

          // is jar file
          if (stLocalPath.EndsWith("jar", StringComparison.OrdinalIgnoreCase))
          {
            JarFile jarFile = new JarFile();

            jarFile._stLocalPath = stLocalPath;
            jarFile._stTargetFileName = Path.GetFileName(stTargetPath).ToLowerInvariant();

            lstEntries.Add(jarFile);
          }
        }

        return lstEntries.ToArray();
      }

      public string CacheVersion
      {
        get
        {
          // The cache version is a unique key for a file in the JVM, therefore we can use
          // the file date to create a cache relevant value.
          // See: 
          // http://docs.oracle.com/javase/1.5.0/docs/guide/plugin/developer_guide/downloadqa.html#download
          // Minute based, to stay on the safe side regarding Java.
          // Timezone dependency is irrelevant because it will affect both the comparing
          // client and the server.
          FileInfo fileInfo = new FileInfo(this._stLocalPath);
          if (fileInfo.Exists)
          {
            return String.Format("{0:X}.{1:X}.{2:X}.{3:X}",
              fileInfo.LastWriteTimeUtc.Year,
              fileInfo.LastWriteTimeUtc.DayOfYear,
              fileInfo.LastWriteTimeUtc.Hour,
              fileInfo.LastWriteTimeUtc.Minute);
          }
          return "0.0.0.0";
        }
      }
      /// <summary>
      /// The name of the file used in the target with implicit path information.
      /// </summary>
      public string TargetFileName
      {
        get { return this._stTargetFileName; }
      }
    }

    #endregion
  }
}
