/*
 * Starts the editor in a fixed order. A worker thread builds the component manager and plug-in
 * cache while the UI thread keeps a wait form responsive. Then the embedded profile is loaded,
 * amended with version constraints from the application configuration and activated, and system
 * instances are created while a splash form shows progress. Finally the main form runs until it
 * closes and the engine is shut down. Failures end startup with a message box: a failed profile or
 * instance step skips the main form, an inconsistent configuration exits with code 2, and an
 * unhandled exception exits with code 1; a cache rebuild relaunches the process and exits with
 * code 0.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Configuration;
using System.Text;
using System.Threading;
using PELTELOR.VisualStylesEditor.Properties;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using TD.SandDock;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Controls.Common;

namespace PELTELOR.VisualStylesEditor
{
    internal static class Program
    {
        [STAThread]
		private static void Main()
        {
            // Enables shadow copying for this domain, so loaded assemblies are copied to a cache
            // rather than locked in place.
            AppDomain.CurrentDomain.SetShadowCopyFiles();
            // Activate SandDock
            SandDockManager.ActivateProduct("YOUR-SANDDOCK-LICENSE-KEY");
            // Both settings must be made before any window is created, and the wait form in
            // InitComponentManager is the first one.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            RunVisualStylesEditor();
        }

        private static void RunVisualStylesEditor()
        {
            // Registered before InitComponentManager starts its worker thread, so an exception on
            // that thread also ends in this message box and exit code 1.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

            InitComponentManager();
            if(!InitProfileAndSystemInstances())
            {
                return;
            }
            RunApplication();
            // Reached only after Application.Run returns, that is, once the main form has closed.
            SystemInstances.Engine.Shutdown();
        }

		static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{           
			MessageBox.Show(
                string.Format(Resources.UnhandledExceptionMsg, ((Exception)e.ExceptionObject as Exception).Message),
				"Visual Style Editor", 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Error);
			// Ends the process with code 1 instead of leaving the exception to the runtime's
			// default handling.
			Environment.Exit(1);
		}

        private static bool InitProfileAndSystemInstances()
        {
            SplashForm splashForm = null;
            try
            {
                // The UI culture is switched before any form or resource string below is used, so
                // the splash form and error messages appear in the startup culture.
                if (!ComponentManager.Singleton.SameStartupCultureAsOS)
                {
                    Thread.CurrentThread.CurrentUICulture = ComponentManager.Singleton.SpecificStartupCulture;
                }

                // The profile ships as an embedded resource; its stream is disposed once the
                // profile has been read and activated.
                using (System.IO.Stream profileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("PELTELOR.VisualStylesEditor.Resources.Visual Styles Editor.profile"))
                {
                    Profile profile = Profile.FromStream(profileStream);
                    MergeAdditionalVersionConstraintsFromAppConfig(profile);
                    ComponentManager.Singleton.SetActiveProfile("Visual Style Editor", profile);
                }

                // Created after the profile is active; CreateSystemInstances runs on this thread
                // and reports each step through ShowProgress.
                splashForm = new SplashForm();
                splashForm.Show();
                ComponentManager.Singleton.CreateSystemInstances(splashForm.ShowProgress);
                IEngine2 engine = SystemInstances.Engine as IEngine2;
                // The message service is installed only when the engine implements IEngine2; any
                // other engine is initialized without it.
                if (engine != null)
                {
                    engine.SetMessageService(new MessageService());
                }
                SystemInstances.Engine.Initialize();
                return true;
            }
            catch (Exception e)
            {	
                MessageBox.Show(string.Format(Resources.CannotStartVisualStylesEditor, e.Message), 
                    "Visual Style Editor", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                // Returning false makes RunVisualStylesEditor stop without opening the main form
                // or shutting down the engine.
                return false;
            }
            finally
            {
                if (splashForm != null)
                {
                    // Runs on success and failure alike; the splash form is only hidden, not
                    // closed.
                    splashForm.Hide();
                }
            }
        }

        private static void MergeAdditionalVersionConstraintsFromAppConfig(Profile profile)
        {
            Debug.Assert(profile != null, "profile != null");
            try
            {
                NameValueCollection options = ConfigurationManager.GetSection("VisualStylesAdditionalPlugins") as NameValueCollection;
                if (options != null)
                {
                    foreach (string stPlugInName in options.AllKeys)
                    {
                        Guid plugInName = Guid.Parse(stPlugInName);
                        Version version = Version.Parse(options[stPlugInName]);
                        profile.SetVersionConstraint(plugInName, new ExactVersionConstraint(version));
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(
                    string.Format(Resources.StartupImpossibleDueToInconsistentAppConfig, e.Message),
                    "Visual Style Editor",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Environment.Exit(2);
            }
        }


        private static void InitComponentManager()
        {
            PleaseWaitForm pleaseWaitForm = null;
            try
            {
                // Show a yield sign and let the message loop look for new messages from time to time
                pleaseWaitForm = new PleaseWaitForm();
                pleaseWaitForm.Show();

                // The component manager is built on a separate thread while this thread spins
                // Application.DoEvents so the wait form keeps painting. The loop ends when that
                // thread finishes or when the process exits from it to restart.
                Thread thread = new Thread(new ThreadStart(InitializeComponentManager));
                thread.Name = "Initialize Component Manager";
                thread.Start();
                while (thread.IsAlive)
                {
                    Application.DoEvents();
                }
            }
            finally
            {
                if (pleaseWaitForm != null)
                {
                    pleaseWaitForm.Close();
                }
            }
        }

        private static void RunApplication()
        {
            MainForm mainForm = new MainForm();
            PELTELOR.VisualStylesEditor.OptionsHelper.LoadDialogStates();
            // The same GUID keys the stored window state, so the position saved after
            // Application.Run returns is restored on the next start.
            Guid guidStorage = new Guid("{DBFCEE75-B0B9-4f77-AF1B-E2E61D244832}");
            // LoadDialogStates runs before this restore and SaveDialogStates after StoreState, so
            // the load and save calls enclose the restore and store calls.
            DialogHelper.RestoreStateWithPosition(mainForm, guidStorage);
			mainForm.Activate();
			mainForm.BringToFront();

			Application.Run(mainForm);
            DialogHelper.StoreState(mainForm, guidStorage);
            PELTELOR.VisualStylesEditor.OptionsHelper.SaveDialogStates();
        }

        /// <summary>
        /// Runs on the worker thread started by InitComponentManager. The new ComponentManager
        /// instance is not kept here; the calls below reach it through ComponentManager.Singleton.
        /// </summary>
        private static void InitializeComponentManager()
        {
            new ComponentManager();
            bool restartProcess;
            // We do not pass any preloading callback - we just want to fill the cache and update if necessary
            ComponentManager.Singleton.InitializePlugInCache(null, out restartProcess);
            if (restartProcess)
            {
                // The cache has been cleaned, so we must terminate and create a new process to ensure that the correct file names are found
				StringBuilder stbArgs = new StringBuilder();
				// Rebuilds the arguments as options in the form --name="value", switches as --name
				// and subjects in quotes; an option lang with value de becomes --lang="de".
				try
				{
					CommandLine commandLine = new CommandLine();
					if (commandLine.Options != null)
					{
						foreach (string stOption in commandLine.Options)
						{
							stbArgs.AppendFormat(" --{0}=\"{1}\"", stOption, EscapeQuotes(commandLine.GetOptionValue(stOption)));
						}
					}
					if (commandLine.Switches != null)
					{
						foreach (string stSwitch in commandLine.Switches)
						{
							stbArgs.AppendFormat(" --{0}", stSwitch);
						}
					}
					if (commandLine.Subjects != null)
					{
						foreach (string stSubject in commandLine.Subjects)
						{
							stbArgs.AppendFormat(" \"{0}\"", EscapeQuotes(stSubject));
						}
					}
				}
				catch
				{}
				// Runs even when reading the command line failed, using whatever arguments were
				// collected. Environment.Exit then ends the process from this worker thread, which
				// also ends the DoEvents loop.
				Process.Start(Application.ExecutablePath, stbArgs.ToString());
                Environment.Exit(0);
            }
        }

        private static string EscapeQuotes(string value)
        {
            // A null value passes through and AppendFormat writes it as an empty string. Each
            // quote gets a backslash so it stays inside the surrounding quotes.
            return value == null ? value : value.Replace("\"", "\\\"");
        }
    }
}
