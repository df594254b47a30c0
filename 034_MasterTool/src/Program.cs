/*
 * Starts the desktop application. Main registers an assembly resolver, sets DPI, the product
 * definition and a version remapping, then Run picks either a console path or a WinForms path from
 * a command-line switch. Both paths build a ComponentManager5 into the _componentManager field,
 * set the active profile and create system instances. They then initialize AP.Engine, give it a
 * frame created from EngineFrameGuid, and shut the engine down when finished. The UI path also
 * shows a splash screen that the progress callbacks update, and applies a startup culture, crash
 * options and option imports before running the main form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using MasterTool.CodesysLicensing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.PInvoke;
using Crash;
using CodeBase.Customization;
using CodeBase.Guids;
using CodeBase.Helper;
using CodeBase.ThreeS.Utilities;
using Key;
using MasterTool.Properties;
using NetExtensions;
using Evsatro.Resources;
using Evsatro.Utilities;
using tztb;
using UtilityUI.Controls;
using CodeBase;

namespace MasterTool
{
    /// <summary>
    /// Main class of the master tool application.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Assigned only in RunUI, created with initiallyOwned true under the product name, and
        /// disposed by its using block when the form's message loop returns.
        /// </summary>
        private static Mutex appMutex = null;

        /// <summary>
        /// Passed to CreateInstance&lt;IFrame&gt; in both run paths to build the engine frame.
        /// </summary>
        private static readonly Guid EngineFrameGuid = new Guid("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}");

        private Program()
        {
        }

        /// <summary>
        /// Loads assemblies the runtime could not find by probing under ProductDef.LacBinaries with
        /// the layout root\archFolder\Name\Version__Token\Name.dll; it holds no per-instance state.
        /// </summary>
        private class AssemblyResolver
        {
            private const string LacBinArchtectMsilSubFolder = "GAC_MSIL";
            private const string LacBinArchtect32SubFolder = "GAC_32";
            private const string LacBinArchtect64SubFolder = "GAC_64";


            /// <summary>
            /// Maps the requested processor architecture to the subfolders to probe, in probing
            /// order. None gets GAC_MSIL first, then GAC_64 in a 64-bit process or GAC_32
            /// otherwise. Any architecture without an entry makes TryGetValue fail, so
            /// TryResolveLacBinaries returns null.
            /// </summary>
            private static readonly Lazy<Dictionary<ProcessorArchitecture, string[]>> LazyArchitectSubFoldersByProcessor =
                new Lazy<Dictionary<ProcessorArchitecture, string[]>>(() => 
                {
                    var isProcess64 = Environment.Is64BitProcess;
                    var arch32Or64Folder = isProcess64 ? LacBinArchtect64SubFolder : LacBinArchtect32SubFolder;
                    var archFoldersByProc = new Dictionary<ProcessorArchitecture, string[]>();

                    addArchitectFolders(ProcessorArchitecture.None, new[] { LacBinArchtectMsilSubFolder, arch32Or64Folder });
                    addArchitectFolders(ProcessorArchitecture.MSIL, new[] { LacBinArchtectMsilSubFolder });
                    addArchitectFolders(ProcessorArchitecture.X86, new[] { LacBinArchtect32SubFolder });
                    addArchitectFolders(ProcessorArchitecture.Amd64, new[] { LacBinArchtect64SubFolder });

                    return archFoldersByProc;

                    // Writes into the dictionary being built; a second call with the same key
                    // would replace the earlier folder list.
                    void addArchitectFolders(ProcessorArchitecture proc, string[] folders)
                    {
                        archFoldersByProc[proc] = folders;
                    }
                });

            public static string LacBinariesFolder
            {
                get
                {
                    return ProductDef.LacBinaries;
                }
            }

            public Assembly TryResolve(string fullName)
            {
                var assemblyName = new AssemblyName(fullName);
                var assemblyFileName = assemblyName.Name + ".dll";
                return TryResolveLacBinaries(assemblyName, assemblyFileName);
            }

            /// <summary>
            /// Assembly.LoadFile loads from the exact path; a missing file yields null so the
            /// caller can try the next folder.
            /// </summary>
            private static Assembly TryLoadAssembly(string assemblyFilePath)
            {
                return File.Exists(assemblyFilePath)
                    ? Assembly.LoadFile(assemblyFilePath)
                    : null;
            }
            /// <summary>
            /// Resolves only signed, culture-neutral assemblies requested before
            /// ComponentManager.Singleton exists; every other request returns null at once.
            /// </summary>
            private static Assembly TryResolveLacBinaries(AssemblyName assemblyName, string assemblyFileName)
            {
                string publicKeyToken = null;
                string[] archSubFolders = null;
                string relativeFilePath = null;

                var isInternalPlugins = ComponentManager.Singleton != null;
                var nullCultureName = String.IsNullOrWhiteSpace(assemblyName.CultureName);

                // The two bools are already computed, so the non-short-circuit & only combines
                // them. The || chain then stops early, so tryGetOsArchitecSubFolders runs only
                // when a token was found. Both local functions fill the captured publicKeyToken
                // and archSubFolders as a side effect.
                if (!(!isInternalPlugins & nullCultureName) || !tryGetPublicKeyToken() || !tryGetOsArchitecSubFolders())
                {
                    return null;
                }

                relativeFilePath = Path.Combine(assemblyName.Name, $"{assemblyName.Version}__{publicKeyToken}", assemblyFileName);

                // The LINQ chain is lazy, so FirstOrDefault stops at the first folder whose file
                // exists and later folders are never checked; no match in any folder returns null.
                return archSubFolders
                    .Select(archSubFolder => new { archSubFolder, assemblyFilePath = makeArchitectFileFullPath(archSubFolder) })
                    .Select(a => new { a, assemblyFile = TryLoadAssembly(a.assemblyFilePath) })
                    .Where(a => a.assemblyFile != null)
                    .Select(a => a.assemblyFile)
                    .FirstOrDefault();

                string makeArchitectFileFullPath(string architectFolder)
                {
                    return Path.Combine(LacBinariesFolder, architectFolder, relativeFilePath);
                }

                string getPublicKeyToken()
                {
                    // BitConverter.ToString gives dash-separated uppercase hex, and the dashes are
                    // stripped. A null token becomes an empty array, then an empty string, which
                    // tryGetPublicKeyToken rejects.
                    return BitConverter.ToString(assemblyName.GetPublicKeyToken() ?? new byte[0]).Replace("-", string.Empty);
                }

                bool tryGetPublicKeyToken()
                {
                    return !string.IsNullOrWhiteSpace(publicKeyToken = getPublicKeyToken());
                }

                bool tryGetOsArchitecSubFolders()
                {
                    return LazyArchitectSubFoldersByProcessor.Value.TryGetValue(assemblyName.ProcessorArchitecture, out archSubFolders);
                }
            }
        }

        /// <summary>
        /// Environment.Exit ends the process with the given code, so statements after any call to
        /// it are not reached.
        /// </summary>
        private static void Exit(int exitCode)
        {
            Environment.Exit(exitCode);
        }


        /// <summary>
        /// Main entry point of MasterTool application.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only general exceptions are needed here")]
        [SuppressMessage("Globalization", "CA1308:Normalize strings to uppercase", Justification = "The name of log file is lower case.")]
        public static void Main(string productCode)
        {
            // The resolver is hooked first so assemblies loaded by the later steps can be found.
            // SetupProduct must run before Run, because both run paths read ProductDef.
            try
            {
                string location = Assembly.GetEntryAssembly().Location;
                string mastertoolDir = Path.GetDirectoryName(location);

                var assemblyResolver = new AssemblyResolver();
                // The handler stays attached for the life of the process.
                AppDomain.CurrentDomain.AssemblyResolve += (s, e) => assemblyResolver.TryResolve(e.Name);

                InstallHelper.SetDpi(location);
                PositionHelperWrapper.SetPositionHelper(new PositionHelper());
                SetupProduct(productCode);
                RemapVersions();

                Program program = new Program();
                program.Run();
                // Reached after either run path returns normally, including the early return in
                // RunUI when the profile cannot be set.
                Exit(0);
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                // Any exception from startup or either run path ends here and is written to a
                // crash file; with a debugger attached, execution breaks first.
                CrashReport.AutoSaveExceptionFile(ex);
            }
        }

        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are removed from builds that do not
        /// define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void SetOemFile(string oemFileName)
        {
            oemFileName.RequireArgNotNullOrWhiteSpace("oemFileName");

            Oem.OEMFileName = oemFileName;
        }

        public static void SetUserInterfaceForMT8500()
        {
            // Each progress bar sits 17 pixels below the current-job text (303 to 320). The text
            // colors keep the SplashOptions default of white.
            var splashOptions = new SplashOptions
            {
                CurrentJobLocation = new Point(49, 303),
                LicenseInfoLocation = new Point(470, 217),
                ModelLocation = new Point(367, 161),
                ProgressBarLocation = new Point(49, 320),
                VersionLocation = new Point(368, 178),
                BackgroundImage = Resources.SplashScreen_2013_revb,
                FormTextName = MasterToolOEMCustomization.Options.ProductName,
                ProgressBarColor = Color.FromArgb(192, 192, 192),
                FormIcon = Icons.MasterToolIECXE,
            };
            var scf = new CommonSplashFactory(splashOptions);
            SetUserInterface(splashOptions.FormIcon, scf);
        }

        public static void SetUserInterfaceForFenratraTools()
        {
            // Same layout scheme as the other variant (275 to 292 for job and bar), but all four
            // text colors are overridden to black.
            var splashOptions = new SplashOptions
            {
                CurrentJobLocation = new Point(49, 275),
                ProgressBarLocation = new Point(49, 292),
                ModelLocation = new Point(376, 111),
                LicenseInfoLocation = new Point(479, 167),
                VersionLocation = new Point(377, 128),
                ModelForeColor = Color.Black,
                VersionForeColor = Color.Black,
                LicenseInfoForeColor = Color.Black,
                CurrentJobForeColor = Color.Black,
                ProgressBarColor = Color.FromArgb(0, 167, 147),
                BackgroundImage = Resources.SplashScreenWeldera,
                FormTextName = MasterToolOEMCustomization.Options.ProductName,
                FormIcon = Icons.FENRATRATools,
            };
            var scf = new CommonSplashFactory(splashOptions);
            SetUserInterface(splashOptions.FormIcon, scf);
        }

        public static void SetUserInterface(Icon icon, ISplashFactory splashFactory)
        {
            // Both icon properties get the same icon. The splash title is read from
            // MasterToolOEMCustomization.Options at the time of this call.
            ProductOEMCustomization.Icon = icon;
            ProductOEMCustomization.FormIcon = icon;
            Splasher.SplashSetup = new SplashSetup
            {
                Factory = splashFactory,
                Icon = icon,
                Title = MasterToolOEMCustomization.Options.ProductName
            };
        }

        private static void SetupProduct(string productCode)
        {
            // finalOemFile stays empty, so ProductDef.Setup always receives an empty OEM file name
            // from here.
            string finalOemFile = string.Empty;
            var path = Path.GetDirectoryName(AssemblyHelper.GetFilePath(Assembly.GetEntryAssembly()));

            const string productVersionString = "3.75.300.00";

            SoftwareInformation.Setup(new Version(productVersionString));
            // Customization is configured before ProductOEMCustomization.IsVeltebex and Name are
            // read below.
            MasterToolOEMCustomization.ConfigureCustomization();

            // The company is one of two fixed names, chosen by the customization flag.
            var company = ProductOEMCustomization.IsVeltebex
                ? "Veltebex"
                : "Weldera Electronics";
            var productName = ProductOEMCustomization.Name;

            ProductDef.Setup(productCode, productName, company, path, finalOemFile);
        }

        /// <summary>
        /// Reload parallel install if it is Debug.
        /// </summary>
        /// <param name="parallelInstall">The parallel install.</param>
        [Conditional("DEBUG")]
        private static void ReloadParallelInstall(ref string parallelInstall)
        {
            // A configured value is stored with a leading space; a null result leaves the caller's
            // string unchanged.
            string result = DevSetup.ReadConfig("ParallelInstall");
            if (result != null)
            {
                parallelInstall = " " + result;
            }
        }

        /// <summary>
        /// Remaps version 3.30.301.0 to version 3.30.300.0.
        /// </summary>
        private static void RemapVersions()
        {
            var fix330WrongVersion = new Version("3.30.301.0");
            var fix330RightVersion = new Version("3.30.300.0");
            VersionRemappers.AddVersionRempapper(delegate (Version version)
            {
                if (version != fix330WrongVersion)
                    return null;
                return fix330RightVersion;
            });
        }

        /// <summary>
        /// Initializes the console handles. This is for console usage.
        /// </summary>
        private static void InitializeConsoleHandles()
        {
            // These are the Win32 standard handle ids; unchecked permits casting the negative
            // values to StdHandleType.
            const StdHandleType STD_INPUT_HANDLE = unchecked((StdHandleType)(-10));
            const StdHandleType STD_OUTPUT_HANDLE = unchecked((StdHandleType)(-11));
            const StdHandleType STD_ERROR_HANDLE = unchecked((StdHandleType)(-12));

            // The handles are captured before attaching to the parent process console (-1) and
            // written back after it, each only if valid. This way the standard handles held at
            // start remain the process's handles after the attach.
            _stdIn = Kernel32.GetStdHandle(STD_INPUT_HANDLE);
            _stdOut = Kernel32.GetStdHandle(STD_OUTPUT_HANDLE);
            _stdErr = Kernel32.GetStdHandle(STD_ERROR_HANDLE);

            Kernel32.AttachConsole(-1);

            if (!_stdIn.IsInvalid)
                Kernel32.SetStdHandle(STD_INPUT_HANDLE, _stdIn);
            if (!_stdOut.IsInvalid)
                Kernel32.SetStdHandle(STD_OUTPUT_HANDLE, _stdOut);
            if (!_stdErr.IsInvalid)
                Kernel32.SetStdHandle(STD_ERROR_HANDLE, _stdErr);
        }

        /// <summary>
        /// Called when message is added to the message category. Outputs the messages
        /// to the Standard Error.
        /// </summary>
        /// <param name="category">Message category</param>
        /// <param name="message">Message</param>
        private static void OnMessageAdded(IMessageCategory category, IMessage message)
        {
            // Only Text-severity messages from the script category go to standard output,
            // unformatted. Everything else goes to standard error as "category: severity: text",
            // e.g. "Build: Error: x".
            if (message.Severity == Severity.Text)
            {
                var typeGuid = TypeGuidAttribute.FromObject(category);
                if (typeGuid != null)
                {
                    if (GuidScriptMessageCategory.Equals(typeGuid.Guid))
                    {
                        System.Console.WriteLine(message.Text);
                        return;
                    }
                }
            }

            System.Console.Error.WriteLine("{0}: {1}: {2}", category.Text, message.Severity, message.Text);
        }

        /// <summary>
        /// Only access and I/O errors are swallowed; any other exception from File.Delete
        /// propagates.
        /// </summary>
        private static void TryDeleteFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (IOException)
                {
                }
            }
        }

        private static readonly Guid GuidScriptMessageCategory = new Guid("{194B48A9-AB51-43ae-B9A9-51D3EDAADDF3}");

        private static Microsoft.Win32.SafeHandles.SafeFileHandle _stdErr;
        private static Microsoft.Win32.SafeHandles.SafeFileHandle _stdIn;
        private static Microsoft.Win32.SafeHandles.SafeFileHandle _stdOut;

        /// <summary>
        /// Set by InitializeComponentManager. In the UI path that runs on a worker thread, and
        /// RunUI reads the field only after that thread has finished.
        /// </summary>
        private ComponentManager5 _componentManager;

        /// <summary>
        /// Every *.import.opt file in the common application folder is imported into
        /// AP.OptionStorage and then deleted. The stream is closed before the delete. A file that
        /// cannot be deleted stays and is imported again at the next start.
        /// </summary>
        private static void ImportOptions()
        {
            IOptionStorage4 optionStorage = (IOptionStorage4)AP.OptionStorage;
            foreach (string filename in Directory.GetFiles(ProductDef.CommonApplicationFolder, "*.import.opt"))
            {
                using (FileStream fileStream = File.OpenRead(filename))
                {
                    optionStorage.Import(fileStream);
                }
                TryDeleteFile(filename);
            }
        }

        /// <summary>
        /// Writes the default project path only when the machine sub key exists and has no value of
        /// that name and type. An ArrayList type gets a one-element list and a string type gets the
        /// path. Any other type writes nothing, although the folder is still created.
        /// </summary>
        private static void InsertDefaultPathInSubKey(string rootKeyGuid, string subKeyName, Type subKeyType)
        {
            IOptionKey subKey = AP.OptionStorage.GetRootKey(OptionRoot.Machine).CreateSubKey(rootKeyGuid);
            if (subKey == null || subKey.HasValue(subKeyName, subKeyType))
            {
                return;
            }

            string defaultPath = GetProjDefaultPath();
            if (subKeyType == typeof(ArrayList))
            {
                subKey[subKeyName] = new ArrayList { defaultPath };
            }
            else if (subKeyType == typeof(string))
            {
                subKey[subKeyName] = defaultPath;
            }
        }

        private static string GetProjDefaultPath()
        {
            // The path is the user's Personal folder plus "Projects"; it is created if missing, so
            // callers always get an existing directory.
            string projFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Projects");
            if (!Directory.Exists(projFolder))
            {
                Directory.CreateDirectory(projFolder);
            }

            return projFolder;
        }

        private static void ReloadApplication()
        {
            // Starts a new instance with the same arguments, joined by single spaces; the caller
            // is responsible for exiting this process.
            string[] arguments = Environment.GetCommandLineArgs().Skip(1).ToArray();
            if (arguments.Length > 0)
            {
                Process.Start(Application.ExecutablePath, string.Join(" ", arguments));
            }
            else
            {
                Process.Start(Application.ExecutablePath);
            }
        }

        private void CatchUnhandleException()
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void Run()
        {
            // The no-UI switch selects the console path; otherwise the WinForms path runs.
            if (ProductCommandLine.ContainsSwitchNoUI)
            {
                RunNoUI();
                return;
            }

            RunUI();
        }

        private void RunNoUI()
        {
            // Console handles come first so that error output from every later step reaches the
            // console. From here on, an unhandled exception ends the process with code 1.
            InitializeConsoleHandles();
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledExceptionNoUI;

            // In this mode the component manager is built on the calling thread, with no splash
            // thread.
            InitializeComponentManager();

            // An explicit culture option wins; an invalid name writes the error and exits with 1.
            // Without the option, the component manager's startup culture is used only when it
            // differs from the OS culture.
            string culture = ProductCommandLine.OptionCulture;
            if (culture != null)
            {
                try
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
                }
                catch (Exception x)
                {
                    Console.Error.WriteLine(x.Message);
                    Exit(1);
                    throw;
                }
            }
            else if (!_componentManager.SameStartupCultureAsOS)
            {
                Thread.CurrentThread.CurrentUICulture = _componentManager.SpecificStartupCulture;
            }

            string currentProfileName = ProductCommandLine.OptionProfileName;
            // A missing profile option ends the run with exit code 1.
            if (currentProfileName == null)
            {
                Console.Error.WriteLine("Please specify a profile!");
                Exit(1);
            }

            // A profile the component manager rejects ends the run with exit code 1.
            try
            {
                _componentManager.ActiveProfileName = ProductDef.ProfileName;
            }
            catch
            {
                string message = string.Format(CultureInfo.InvariantCulture, "Invalid profile: {0}.",
                    currentProfileName);
                Console.Error.WriteLine(message);
                Exit(1);
                throw;
            }

            // System instances are created only after the active profile is set; the progress
            // callback still reports through Splasher.
            _componentManager.CreateSystemInstances(OnCreateSystemInstances);
            try
            {
                // The console message service and the MessageAdded handler are attached before
                // Initialize so that messages raised during startup are printed.
                AP.Engine.SetMessageService(new ConsoleMessageService());
                AP.MessageStorage.MessageAdded += OnMessageAdded;

                AP.Engine.Initialize();
                AP.Engine.Frame = _componentManager.CreateInstance<IFrame>(EngineFrameGuid);

                ((IEngine7)AP.Engine).ReportConsoleReady();
            }
            catch (Exception ex)
            {
                string message = "Frame instantiation failed: {0}";
                Console.Error.WriteLine(string.Format(CultureInfo.InvariantCulture, message, ex.Message));
                AP.Engine.Shutdown();
                throw;
            }
            finally
            {
                // The engine is shut down both after normal completion and after a failure.
                AP.Engine.Shutdown();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only general exceptions are needed here")]
        private void RunUI()
        {
            // The UI culture comes from the component manager later, while en-US is used for the
            // splash and as the formatting culture.
            var usCulture = CultureInfo.GetCultureInfo("en-US");
            // WinForms stops throwing when a control is used from a thread other than its creator.
            // InitializeComponentManager runs on a worker thread and calls Splasher.SetStatusInfo.
            Control.CheckForIllegalCrossThreadCalls = false;
            // Both calls come before any window is created; SetCompatibleTextRenderingDefault
            // throws if a window already exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CrashReport.ExceptionPath = ProductDef.ProductPathComponent + " " + ProductDef.CompanyName;

            // The lambdas read AP only when invoked, so they can be registered before the engine
            // and project exist.
            HandleExceptions.SetCallbacks(
                m => AP.Engine.MessageService.Error(m),
                () => AP.PrimaryProject?.Path);
            TZTextBox.SetCallbacksForTztb(m => AP.Engine.MessageService.Error(m));
            NumericUpDownExtended.SetCallbacksForUtilityUI(m => AP.Engine.MessageService.Error(m));

            HandleExceptions.BindUnhandleExceptionsEvents();

            Splasher.Show(usCulture);
            // The component manager is built on a worker thread while this thread pumps messages,
            // keeping the splash responsive. If the worker restarts the application, its Exit(0)
            // ends this process.
            var t = new Thread(InitializeComponentManager);
            t.Start();
            while (t.IsAlive)
                Application.DoEvents();

            var startupCultureFilePath = Path.Combine(ProductDef.CommonApplicationFolder, "DefaultStartupCulture.txt");
            var cultureFilePath = Path.Combine(ProductDef.CommonApplicationFolder, "CultureInfo.txt");
            // The first line of CultureInfo.txt is read as an integer culture id and written to
            // DefaultStartupCulture.txt. An empty or unparsable file, or an id of no known culture,
            // is still deleted.
            if (File.Exists(cultureFilePath))
            {
                string[] readAllLines = File.ReadAllLines(cultureFilePath);
                if (readAllLines.Length != 0 && int.TryParse(readAllLines[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int culture)
                    && CultureInfo.GetCultures(CultureTypes.AllCultures).Any(c => c.LCID == culture))
                {
                    _componentManager.SameStartupCultureAsOS = false;
                    _componentManager.SpecificStartupCulture = CultureInfo.GetCultureInfo(culture);
                    using (var streamWriter = File.CreateText(startupCultureFilePath))
                    {
                        streamWriter.WriteLine(culture.ToString(CultureInfo.InvariantCulture));
                    }
                }
                TryDeleteFile(cultureFilePath);
            }

            // Applied whether or not CultureInfo.txt was processed; the component manager supplies
            // the culture in either case.
            Thread.CurrentThread.CurrentUICulture = _componentManager.SpecificStartupCulture;
            Thread.CurrentThread.CurrentCulture = usCulture;

            // On failure, the message box has already been shown, and Main then exits with code 0.
            if (!SetActiveProfile())
            {
                return;
            }

            _componentManager.CreateSystemInstances(OnCreateSystemInstances);
            // Crash options are set after the profile and system instances. They read the OEM file
            // and ProductOEMCustomization.FormIcon.
            SetCrashOptions();

            using (appMutex = new Mutex(true, ProductOEMCustomization.Name))
            {
                try
                {
                    Form appForm = null;
                    try
                    {
                        // The splash shows a single final step, 1 of 1.
                        Splasher.SetStatusInfo(Evsatro.Resources.Strings.Program_Starting, 1, 1);
                        AP.Engine.Initialize();
                        AP.Engine.Frame = _componentManager.CreateInstance<IFrame>(EngineFrameGuid);

                        PackageManagerHelper.SuppressProductRatingWindow();

                        // Subscribed before the message loop starts. The handler opens any file
                        // given on the command line and closes the splash.
                        AP.Engine.UIReady += Engine_UIReady;
                        // Runs once the engine and frame are set up, because it and the two calls
                        // below use AP.OptionStorage.
                        ImportOptions();

                        InsertDefaultPathInSubKey("{A45C4DEC-304A-491c-BB07-0413896AA152}", "NewProjectLocations",
                            typeof(ArrayList));
                        InsertDefaultPathInSubKey("{E93963DB-3847-4430-AD38-685BBD450300}", "ExtractProjectLocation",
                            typeof(string));

                        // The frame's window handle is wrapped back into its Form so
                        // Application.Run can drive it; Form_Shown brings it to the front.
                        appForm = Control.FromHandle(AP.FrameForm.Handle) as Form;
                        appForm.Shown += Form_Shown;
                    }
                    catch (Exception ex)
                    {
                        // Startup errors close the splash and are rethrown to the outer catch,
                        // which shows the crash report dialog; the finally block then shuts down
                        // the engine.
                        Splasher.Close();
                        Console.WriteLine("Unable to instantiate frame: {0}", ex.Message);
                        throw;
                    }

                    if (appForm != null)
                        Application.Run(appForm);
                }
                catch (Exception exception)
                {
                    HandleExceptions.ShowCrashReportDialog(exception);
                }
                finally
                {
                    AP.Engine.Shutdown();
                }
            }
        }

        private static void SetCrashOptions()
        {
            // ProductOEMCustomization.FormIcon must be non-null here, since ToBitmap is called on
            // it.
            OEMCustomization oemCustomization = OEMCustomization.Load(Oem.OemFilePath);
            CrashCustom.ProductName = ProductOEMCustomization.Name;
            CrashCustom.ProductLogo = ProductOEMCustomization.FormIcon.ToBitmap();
            CrashCustom.SupportContact = oemCustomization.ContactSupportPage;
            CrashCustom.CrashExtraFiles = new MasterToolExtraFiles();
            CrashCustom.ApplicationPath = Application.ExecutablePath;
            // Each registered exception type is handed to CrashCustom.AddExceptionToShowAsMessage.
            CrashCustom.AddExceptionToShowAsMessage(typeof(UnauthorizedAccessException));
            CrashCustom.AddExceptionToShowAsMessage(typeof(DeviceNotConnectedException));
            CrashCustom.AddExceptionToShowAsMessage(typeof(ExternalException));
            CrashCustom.AddExceptionToShowAsMessage(typeof(CancelledByUserException));
            CrashCustom.AddExceptionToShowAsMessage(typeof(GWNotConnectedException));
            CrashCustom.AddExceptionToShowAsMessage(typeof(_3S.ElreVia.UserManagement.PermissionNotGrantedException));
        }

        /// <summary>
        /// Activates the main form when it is first shown so it comes in front of other windows.
        /// </summary>
        private void Form_Shown(object sender, EventArgs e)
        {
            (sender as Form).Activate();
        }

        private void Engine_UIReady()
        {
            // A file path on the command line is opened through the open command once the UI is
            // ready; the splash closes in either case.
            if (ProductCommandLine.OptionFilePath != null)
            {
                string[] arguments = new string[]
                {
                    ProductCommandLine.OptionFilePath
                };
                AP.CommandMgr.ExecuteCommand(CommandGuids.OpenCommandGuid, arguments);
            }

            Splasher.Close();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only general exceptions are needed here")]
        private bool SetActiveProfile()
        {
            var profile = ProductDef.ProfileName;
            try
            {
                _componentManager.ActiveProfileName = profile;
            }
            catch
            {
                Splasher.Close();
                MessageBox.Show(
                    string.Format(CultureInfo.InvariantCulture,
                    Evsatro.Resources.Strings.Program_ProfileError,
                    profile),
                    MasterTool.Strings.Strings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void InitializeComponentManager()
        {
            // Reports step 0 of 1 before the plug-in cache is built.
            Splasher.SetStatusInfo(Evsatro.Resources.Strings.Program_InitializingComponentManager, 0, 1);

            _componentManager = new ComponentManager5();
            bool individualSystemFilesDiscovered;
            _componentManager.InitializePlugInCache(OnInitializePluginCache, new LicensingInitializationReporter(), out individualSystemFilesDiscovered);

            // When individual system files are discovered, the application restarts with the same
            // arguments and this process exits with code 0.
            if (individualSystemFilesDiscovered)
            {
                ReloadApplication();
                Exit(0);
            }
        }

        private void OnInitializePluginCache(string fileName, int currentPlugin, int totalPlugins)
        {
            // Reports per-plugin progress as current of total while the plug-in cache is built.
            Splasher.SetStatusInfo(Evsatro.Resources.Strings.Program_InitPluginCache, currentPlugin, totalPlugins);
        }

        private void OnCreateSystemInstances(PlugInName name, Guid typeGuid, int currentType, int totalTypes)
        {
            // A null plug-in name shows an empty title in the loading message.
            var strName = string.Empty;
            if (name != null)
            {
                strName = _componentManager.PlugInCache.GetPlugInInformation(name).Title;
            }

            Splasher.SetStatusInfo(string.Format(CultureInfo.InvariantCulture, Evsatro.Resources.Strings.Program_Loading, strName), currentType, totalTypes);
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ComponentManager.Singleton must be non-null when an unhandled exception arrives.
            ComponentManager.Singleton.NotifyUnhandledException(e);
        }

        private void OnUnhandledExceptionNoUI(object sender, UnhandledExceptionEventArgs e)
        {
            // Same notification as the UI handler, then the process ends with exit code 1.
            ComponentManager.Singleton.NotifyUnhandledException(e);
            Exit(1);
        }
    }

    /// <summary>
    /// Splash layout passed to CommonSplashFactory. The four text colors default to white, and
    /// StretchBackgroundImage keeps its default of false in both SetUserInterfaceFor methods.
    /// </summary>
    public class SplashOptions
    {
        public Point CurrentJobLocation { get; set; }
        public Point ProgressBarLocation { get; set; }
        public Color ProgressBarColor { get; set; }
        public Point ModelLocation { get; set; }
        public Point LicenseInfoLocation { get; set; }
        public Point VersionLocation { get; set; }
        public Color CurrentJobForeColor { get; set; } = Color.White;
        public Color ModelForeColor { get; set; } = Color.White;
        public Color LicenseInfoForeColor { get; set; } = Color.White;
        public Color VersionForeColor { get; set; } = Color.White;
        public Bitmap BackgroundImage { get; set; }
        public bool StretchBackgroundImage { get; set; }
        public Icon FormIcon { get; set; }
        public string FormTextName { get; set; }
    }
}
