/*
 * Starts the application in one of two modes chosen by a noUI switch. The console mode loads a
 * required profile, writes engine messages to standard output and error, and exits with code 1 on
 * failure. The windowed mode shows a splash, loads the profile, builds the main frame and runs the
 * message loop until that form closes. Both modes first build a ComponentManager5 and its plug-in
 * cache, restarting the process if a crash is pending, then choose the UI culture, set the active
 * profile, create the system instances and initialize the engine before its frame is created.
 * Files in a common application data folder can override the start culture and supply option
 * imports, and are deleted after they are read.
 */
using System;
using Crash;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Policy;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.CodeMeter;
using _3S.ElreVia.PInvoke;
using _3S.ElreVia.UserManagement;

using Evsatro.Forms;
using Evsatro.Resources;
using Evsatro.Utilities;
using CodeBase.Customization;
using CodeBase.Helper;
using Utility;


namespace MasterTool
{
    /// <summary>
    /// Holds the state shared by both start modes: _componentManager is set by
    /// InitializeComponentManager and read by every later step, so that method must finish before
    /// any of them runs.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Type GUID of the frame that both modes create through the component manager and assign
        /// to SystemInstances.Engine.Frame.
        /// </summary>
        private static readonly Guid EngineFrameGuid = new Guid("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}");
        /// <summary>
        /// Type GUID of the message category whose Text-severity messages OnMessageAdded writes to
        /// standard output instead of standard error.
        /// </summary>
        private static readonly Guid GuidScriptMessageCategory = new Guid("{194B48A9-AB51-43AE-B9A9-51D3EDAADDF3}");
        /// <summary>
        /// Option names looked up on the command line; profile is required in console mode and
        /// optional in windowed mode, while culture is read only in console mode.
        /// </summary>
        private static readonly string CMDLineOptionCulture = "culture";
        private static readonly string CMDLineOptionProfile = "profile";
        /// <summary>
        /// Created in RunUI with initial ownership requested, under the name from
        /// ProductOEMCustomization.Name, and disposed when the main form's message loop ends.
        /// </summary>
        private static Mutex appMutex;
        private ComponentManager5 _componentManager;

        /// <summary>
        /// Licensing reporter passed to InitializePlugInCache; it approves a plug-in only when its
        /// license protection data names CodeMeter and the dongle lookup succeeds.
        /// </summary>
        private class LicensingInitializationReporter : _3S.ElreVia.Core.Licensing.ILicensingInitializationReporter2
        {
            public _3S.ElreVia.Core.Licensing.ReporterUsage Usage { get; set; }

            public bool CheckLicense(PlugInInformation plugInInfo)
            {
                // Null input is rejected with ArgumentNullException, before the try block, so
                // these two errors reach the caller instead of becoming false.
                if (plugInInfo == null)
                    throw new ArgumentNullException("plugInInfo");
                if (plugInInfo.LicenseProtectionData == null)
                    throw new ArgumentNullException("plugInInfo.LicenseProtectionData");
                // Entry 0 picks the scheme, entries 1 and 2 hold the firm and product codes as
                // unsigned decimal strings, and any entry from index 5 onward equal to
                // AllowNetwork sets the allowNetwork argument of the lookup.
                if (plugInInfo.LicenseProtectionData.Length > 0 && plugInInfo.LicenseProtectionData[0] == "CodeMeter")
                {
                    // A missing entry, an unparsable code or a lookup that throws ends in the
                    // empty catch and gives false; a lookup that returns counts as licensed, and
                    // its result is disposed at once.
                    try
                    {
                        UInt32 firmCode = UInt32.Parse(plugInInfo.LicenseProtectionData[1]);
                        UInt32 productCode = UInt32.Parse(plugInInfo.LicenseProtectionData[2]);
                        Boolean allowNetwork = false;
                        for (int i = 5; i < plugInInfo.LicenseProtectionData.Length; i++)
                        {
                            if (plugInInfo.LicenseProtectionData[i].Equals("AllowNetwork"))
                                allowNetwork = true;
                        }
                        using (CodeMeterDongle dongle = CodeMeterDongle.FindByProductCode(firmCode, productCode, allowNetwork, false))
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
                return false;
            }

            /// <summary>
            /// Returns false without looking at the list.
            /// </summary>
            public bool ReportMissingLicenses(IEnumerable<PlugInInformation> plugInInfos)
            {
                return false;
            }
        }

        /// <summary>
        /// Immutable pair of product identification and company name; RunUI joins the two into the
        /// crash report path.
        /// </summary>
        private class ProductDefinition
        {
            public ProductDefinition(string identification, string companyName)
            {
                Identification = identification;
                CompanyName = companyName;
            }

            public string Identification
            {
                get;
                private set;
            }

            public string CompanyName
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Evaluated once, on its first use in RunUI; the product and company names depend on the
        /// ProductOEMCustomization.IsVeltebex flag.
        /// </summary>
        private static readonly Lazy<ProductDefinition> LazyProductDefinition = new Lazy<ProductDefinition>(() =>
        {
            string bit64Extension = string.Empty;

            string productName = ProductOEMCustomization.IsVeltebex ? "MT8500" : "FENRATRA Tools";
            string companyName = ProductOEMCustomization.IsVeltebex ? "Veltebex" : "Weldera Electronics";

            string productVersionShort = String.Join(".",
                                                     AssembliesCommonInfo.AssemblyVersion.Split(new char[] { '.' })
                                                                         .Take(2));
            return new ProductDefinition(String.Format("{0} {1}{2}", productName, productVersionShort, bit64Extension), companyName);
        });

        private Program()
        {
            // Constructor intentionally blank
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void Main(string[] args)
        {
            // The resolve handler is attached before Run so it is in place for every later load. A
            // normal return from Run ends the process with code 0; an exception escaping Run is
            // written to a crash file by CrashReport.
            try
            {
                System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
                new Program().Run(args);
                Environment.Exit(0);
            }
            catch (Exception exception)
            {
                CrashReport.AutoSaveExceptionFile(exception);
            }
        }

        [Conditional("DEBUG")]
        private static void SetOemFile()
        {
            Oem.OEMFileName = "OEM_MasterToolIECXE.xml";
        }

        /// <summary>
        /// Uses the name of the folder above the executable's folder inside the machine-wide
        /// application data folder; an executable in C:\Apps\Tool\bin gives the folder Tool under
        /// CommonApplicationData.
        /// </summary>
        private static string CommonAppDataFolder
        {
            get
            {
                var commonAppDataFolderName = Path.GetFileName(
                    Path.GetFullPath(
                        Path.Combine(
                            Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
                            "..")));

                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    commonAppDataFolderName);
            }
        }

        private static SafeFileHandle _stdErr;
        private static SafeFileHandle _stdIn;
        private static SafeFileHandle _stdOut;

        /// <summary>
        /// Called first in console mode so that the lines written by every later step reach the
        /// console of the caller.
        /// </summary>
        private static void InitializeConsoleHandles()
        {
            // The handles are read before attaching so that the ones the process started with, for
            // example redirected to a file or pipe, can be put back afterwards.
            _stdIn = Kernel32.GetStdHandle(StdHandleType.STD_INPUT_HANDLE);
            _stdOut = Kernel32.GetStdHandle(StdHandleType.STD_OUTPUT_HANDLE);
            _stdErr = Kernel32.GetStdHandle(StdHandleType.STD_ERROR_HANDLE);

            // An argument of -1 attaches to the console of the parent process, so output appears
            // in the shell that started the tool.
            Kernel32.AttachConsole(-1);

            // Only the handles that were valid before attaching are restored; invalid ones keep
            // whatever the attach provided.
            if (!_stdIn.IsInvalid)
            {
                Kernel32.SetStdHandle(StdHandleType.STD_INPUT_HANDLE, _stdIn);
            }
            if (!_stdOut.IsInvalid)
            {
                Kernel32.SetStdHandle(StdHandleType.STD_OUTPUT_HANDLE, _stdOut);
            }
            if (!_stdErr.IsInvalid)
            {
                Kernel32.SetStdHandle(StdHandleType.STD_ERROR_HANDLE, _stdErr);
            }
        }

        /// <summary>
        /// Console-mode message sink: Text-severity messages from the script category are printed
        /// to standard output as bare text, for a script to read.
        /// </summary>
        private static void OnMessageAdded(_3S.ElreVia.Core.Messages.IMessageCategory category, _3S.ElreVia.Core.Messages.IMessage message)
        {
            if (message.Severity == _3S.ElreVia.Core.Messages.Severity.Text)
            {
                TypeGuidAttribute typeGuidAttribute = TypeGuidAttribute.FromObject(category);
                if (typeGuidAttribute != null)
                {
                    if (GuidScriptMessageCategory.Equals(typeGuidAttribute.Guid))
                    {
                        Console.WriteLine(message.Text);
                        return;
                    }
                }
            }
            // Every other message goes to standard error as category text, severity and message
            // separated by colons, for example a Text message from another category prints with
            // Text as its middle part.
            Console.Error.WriteLine("{0}: {1}: {2}", category.Text, message.Severity, message.Text);
        }

        private static bool ShowExceptionAsMessage(Exception exception)
        {
            if (exception is UnauthorizedAccessException
                || exception is DeviceNotConnectedException
                || exception is ExternalException
                || exception is CancelledByUserException
                || exception is PermissionNotGrantedException)
            {
                VeltebexMessageBox.ShowError(exception.Message);
                return true;
            }
            return false;
        }

        private void CatchUnhandleException()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only general exceptions are needed here")]
        private void Run(string[] args)
        {
            // Customization is configured before the mode is chosen, so both modes read the same
            // OEM options.
            MasterToolOEMCustomization.ConfigureCustomization();

            // The noUI switch selects the console path; without it the windowed path runs.
            if (new CommandLine().ContainsSwitch("noUI"))
            {
                RunNoUI(args);
                return;
            }
            RunUI(args);
        }

        private void RunNoUI(string[] args)
        {
            // Order matters: console handles first so later errors are visible, then the
            // exit-on-unhandled handler, then the component manager, which the culture and profile
            // steps below read.
            InitializeConsoleHandles();

            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledExceptionNoUI);
            InitializeComponentManager();

            CommandLine commandline = new CommandLine();

            // A culture option on the command line wins; a name that CultureInfo rejects is
            // printed and ends the process with code 1. Without the option the stored startup
            // culture applies unless it is set to follow the OS.
            string cultureName = commandline.GetOptionValue(Program.CMDLineOptionCulture);
            if (cultureName != null)
            {
                try
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureName);
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine(exception.Message);
                    Environment.Exit(1);
                    throw;
                }
            }
            else if (!_componentManager.SameStartupCultureAsOS)
            {
                Thread.CurrentThread.CurrentUICulture = _componentManager.SpecificStartupCulture;
            }

            // Unlike RunUI, which falls back to the OEM default, console mode needs an explicit
            // profile and exits with code 1 before any system instance is created.
            string profileName = commandline.GetOptionValue(Program.CMDLineOptionProfile);
            if (profileName == null)
            {
                Console.Error.WriteLine("Please specify a profile!");
                Environment.Exit(1);
            }

            // A profile the component manager rejects ends the run with exit code 1.
            try
            {
                _componentManager.ActiveProfileName = profileName;
            }
            // Exceptions for invalid input data or customization mismatch are not catched, instead shutdown software at all
            catch
            {
                string message = string.Format(CultureInfo.InstalledUICulture, "Invalid profile: {0}.", profileName);
                Console.Error.WriteLine(message);
                Environment.Exit(1);
                throw;
            }

            // System instances must exist before SystemInstances.Engine and MessageStorage are
            // used below.
            _componentManager.CreateSystemInstances(new CreateSystemInstancesCallback(OnCreateSystemInstances));
            // The console message service and the MessageAdded handler are both attached before
            // Initialize runs; ReportConsoleReady is the last step, after the frame and the
            // library browser view factory exist.
            try
            {
                ((IEngine2)SystemInstances.Engine).SetMessageService(new ConsoleMessageService());
                SystemInstances.MessageStorage.MessageAdded += new _3S.ElreVia.Core.Messages.MessageEventHandler(OnMessageAdded);
                SystemInstances.Engine.Initialize();
                SystemInstances.Engine.Frame = _componentManager.CreateInstance<IFrame>(Program.EngineFrameGuid);
                ComponentManager.Singleton.CreateInstance<IViewFactory>(CodeBase.Guids.ObjectGuids.LibraryBrowserFactoryGuid);

                ((IEngine7)SystemInstances.Engine).ReportConsoleReady();
            }
            catch (Exception exception)
            {
                // Any failure while setting up the engine or frame is printed with this prefix and
                // rethrown to Main, which saves a crash file.
                string format = "Frame instantiation failed: {0}";
                Console.Error.WriteLine(
                    string.Format(
                        CultureInfo.InstalledUICulture,                             
                        format, 
                        exception.Message));
                SystemInstances.Engine.Shutdown();
                throw;
            }
            finally
            {
                // Runs on every exit from the try, so the engine is shut down after
                // ReportConsoleReady returns as well as after a failure.
                SystemInstances.Engine.Shutdown();
            }
        }

        private void RunUI(string[] args)
        {
            Control.CheckForIllegalCrossThreadCalls = false;
            // Visual styles and text rendering must be set before the first window, including the
            // splash, is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            #region Exceptions Handling

            // Crash files are grouped under the product identification followed by the company
            // name.
            CrashReport.ExceptionPath = string.Format("{0} {1}", LazyProductDefinition.Value.Identification, LazyProductDefinition.Value.CompanyName);

            // Unhandled exceptions are passed as error text to the engine's message service.
            HandleExceptions.BindUnhandleExceptionsEvents(m => SystemInstances.Engine.MessageService.Error(m));

            #endregion

            // Initializes component manager and other core components
            Thread initCompManagerThread = new Thread(InitializeComponentManager);
            // The component manager is built on a worker thread while this thread keeps pumping
            // messages; the loop spins until the worker ends, so nothing below runs before
            // _componentManager is set. A pending crash makes the worker restart the process and
            // exit.
            initCompManagerThread.Start();
            while (initCompManagerThread.IsAlive)
            {
                Application.DoEvents();
            }

            // Gets the culture name from file and override default MasterTool behavior.
            var fileCultureInfo = Path.Combine(
                CommonAppDataFolder,
                "CultureInfo.txt");
            // One-shot override. The first line holds a culture LCID as an invariant integer, e.g.
            // "1033" for en-US. The file is deleted after reading even when that line does not
            // parse or names no known culture.
            if (File.Exists(fileCultureInfo))
            {
                var linesFile = File.ReadAllLines(fileCultureInfo);
                int parsedValue;
                if (linesFile.Length > 0 && Int32.TryParse(linesFile[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedValue)
                    && CultureInfo.GetCultures(CultureTypes.AllCultures).Any(c => c.LCID == parsedValue))
                {
                    // Setting SameStartupCultureAsOS to false is what makes the block after the
                    // file check apply this culture.
                    _componentManager.SameStartupCultureAsOS = false;
                    _componentManager.SpecificStartupCulture = CultureInfo.GetCultureInfo(parsedValue);
                }

                TryDeleteFile(fileCultureInfo);
            }

            if (!_componentManager.SameStartupCultureAsOS)
            {
                Thread.CurrentThread.CurrentUICulture = _componentManager.SpecificStartupCulture;
            }
            // UI text follows the chosen culture, but number and date formatting on this thread is
            // fixed to en-US.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            // The splash starts only once the culture is known, so it is created in that language;
            // status updates sent before this point were dropped by Splasher.
            Splasher.Show(Thread.CurrentThread.CurrentUICulture, MasterToolOEMCustomization.Options.SplashPGColor);

            // A rejected profile has already been reported by SetActiveProfile; returning here
            // leaves before system instances exist.
            if (!SetActiveProfile(args))
            {
                return;
            }

            // Creates instances as singletons that have only one instance.
            _componentManager.CreateSystemInstances(new CreateSystemInstancesCallback(OnCreateSystemInstances));

            // Runs after _componentManager is set, because the crash extra-files provider keeps a
            // reference to it.
            SetCrashOptions();

            using (appMutex = new Mutex(true, ProductOEMCustomization.Name))
            {
                try
                {
                    // Creates objects that have multiple instances.
                    Form form = null;
                    try
                    {
                        Splasher.SetStatusInfo(Strings.Program_Starting, 1, 1);
                        // The engine is initialized before its frame is created, and the UIReady
                        // handler, which closes the splash, is attached once the frame exists.
                        SystemInstances.Engine.Initialize();

                        SystemInstances.Engine.Frame = _componentManager.CreateInstance<IFrame>(Program.EngineFrameGuid);
                        PackageManagerHelper.SuppressProductRatingWindow();
                        SystemInstances.Engine.UIReady += new EngineStateHandler(Engine_UIReady);

                        // Option files are imported after the frame exists and before the main
                        // form is shown.
                        ImportOptions();

                        // workaround to access the main form
                        form = Control.FromHandle(SystemInstances.FrameForm.Handle) as Form;
                        // workaround to activate form
                        form.Shown += new EventHandler(Form_Shown);
                    }
                    catch (Exception exception)
                    {
                        // Any failure above closes the splash, writes the reason to the console
                        // and rethrows to Main, which saves a crash file; the finally below still
                        // shuts the engine down.
                        Splasher.Close();
                        Console.WriteLine("Unable to instantiate frame: {0}", exception.Message);
                        throw;
                    }

                    // Application.Run blocks until the main form closes; the engine shutdown in
                    // the finally happens only after that, or after an exception.
                    if (form != null)
                    {
                        Application.Run(form);
                    }
                }
                finally
                {
                    SystemInstances.Engine.Shutdown();
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:AvoidUncalledPrivateCode", Justification = "Suggestion invalid and it is safe to suppress warning.")]
        private void SetValueToRegistryConfiguration(Microsoft.Win32.RegistryKey keyConfiguration, string paramKey, string value)
        {
            keyConfiguration.SetValue(paramKey, value);
        }

        private void SetCrashOptions()
        {
            // The extra-files provider receives the component manager for crash reports, and these
            // exception types are registered with CrashCustom to be shown as messages.
            CrashCustom.CrashExtraFiles = new MasterToolExtraFiles() { ComponentManager = _componentManager };
            CrashCustom.ProductAssembly = Assembly.GetExecutingAssembly();
            CrashCustom.AddExceptionToShowAsMessage(typeof(UnauthorizedAccessException));
            CrashCustom.AddExceptionToShowAsMessage(typeof(DeviceNotConnectedException));
            CrashCustom.AddExceptionToShowAsMessage(typeof(ExternalException));
            CrashCustom.AddExceptionToShowAsMessage(typeof(CancelledByUserException));
            CrashCustom.AddExceptionToShowAsMessage(typeof(GWNotConnectedException));
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            (sender as Form).Activate();
        }

        private void Engine_UIReady()
        {
            // The splash is closed first; then, if the license is invalid and no configuration
            // attempt has been made, the license command runs with an empty argument list.
            Splasher.Close();
            if (!Key.SoftwareInformation.Instance.License.IsValid && !License.LicenseInfo.AlreadyTryConfigLicense)
            {
                SystemInstances.Engine.CommandManager.GetCommand(
                    Evsatro.DiagramEditor.Plugin.Interface.Guids.CommandGuids.LicenseCommandGuid).ExecuteBatch(new string[0]);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only general exceptions are needed here")]
        private bool SetActiveProfile(string[] args)
        {
            // Starts from the OEM default profile name.
            string profileName = MasterToolOEMCustomization.Options.ProfiletName;

            CommandLine commandline = new CommandLine();

            // The command-line profile replaces the default only when args is non-empty and the
            // parsed options contain profile.
            if (args != null && args.Length > 0 && commandline.Options.Contains(Program.CMDLineOptionProfile))
            {
                profileName = commandline.GetOptionValue(Program.CMDLineOptionProfile);
            }

            try
            {
                // Any exception from the setter counts as a rejected profile: the splash is
                // closed, the error box names the profile and the caller gets false.
                _componentManager.ActiveProfileName = profileName;
            }
            catch
            {
                Splasher.Close();
                VeltebexMessageBox.ShowError(string.Format(CultureInfo.InvariantCulture, Strings.Program_ProfileError, profileName));
                return false;
            }
            return true;
        }

        private void InitializeComponentManager()
        {
            // Runs on a worker thread in windowed mode and directly in console mode; in windowed
            // mode this status update is dropped because the splash has not been shown yet.
            Splasher.SetStatusInfo(Strings.Program_InitializingComponentManager, 0, 1);

            this._componentManager = new ComponentManager5();

            bool crashPending;
            // The cache reports progress per plug-in to OnInitializePluginCache and checks
            // licensed plug-ins through LicensingInitializationReporter.
            this._componentManager.InitializePlugInCache(new InitializePlugInCacheCallback(OnInitializePluginCache), new Program.LicensingInitializationReporter(), out crashPending);
            if (crashPending)
            {
                // Restarts the same executable with the same arguments and exits with code 0;
                // element 0 is the program path, so arguments app.exe, a, b restart as app.exe
                // with the string a b, and an empty remainder starts it with no arguments.
                List<string> arguments = new List<string>(Environment.GetCommandLineArgs());
                arguments.RemoveAt(0);
                if (arguments.Count == 0)
                {
                    Process.Start(Application.ExecutablePath);
                }
                else
                {
                    Process.Start(Application.ExecutablePath, string.Join(" ", arguments.ToArray()));
                }
                Environment.Exit(0);
            }
        }

        private void OnInitializePluginCache(string fileName, int currentPlugin, int totalPlugins)
        {
            Splasher.SetStatusInfo(Strings.Program_InitPluginCache, currentPlugin, totalPlugins);
        }

        /// <summary>
        /// A null plug-in name gives an empty title in the Program_Loading text; otherwise the
        /// title comes from the plug-in cache.
        /// </summary>
        private void OnCreateSystemInstances(PlugInName name, Guid typeGuid, int currentType, int totalTypes)
        {
            string text = string.Empty;
            if (name != null)
            {
                text = this._componentManager.PlugInCache.GetPlugInInformation(name).Title;
            }
            Splasher.SetStatusInfo(
                string.Format(CultureInfo.InvariantCulture, Strings.Program_Loading, text),
                currentType,
                totalTypes);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only general exceptions are needed here")]
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Windowed mode only hands the exception to the component manager.
            ComponentManager.Singleton.NotifyUnhandledException(e);
        }

        private void OnUnhandledExceptionNoUI(object sender, UnhandledExceptionEventArgs e)
        {
            // Console mode also exits with code 1 so the calling process sees the failure.
            ComponentManager.Singleton.NotifyUnhandledException(e);
            Environment.Exit(1);
        }

        private static void ImportOptions()
        {
            // Imports every file matching *.import.opt in CommonAppDataFolder into the option
            // storage; Directory.GetFiles throws if that folder does not exist, and RunUI reports
            // that as a frame failure.
            var optionsStorage = (IOptionStorage4)SystemInstances.OptionStorage;

            foreach (var file in Directory.GetFiles(CommonAppDataFolder, "*.import.opt"))
            {
                using (var optionsStream = File.OpenRead(file))
                {
                    optionsStorage.Import(optionsStream);
                }

                // Each file is deleted right after its import so it is applied once; if deletion
                // fails the file stays and is imported again at the next start.
                TryDeleteFile(file);
            }
        }

        /// <summary>
        /// Deletes the file if it exists; access and I/O errors are swallowed, so the caller
        /// continues and the file may remain.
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
                    // MasterTool will run nonetheless
                }
                catch (IOException)
                {
                    // Maybe will lead to an inconsistency.
                }
            }
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            return null;
        }
    }
}
