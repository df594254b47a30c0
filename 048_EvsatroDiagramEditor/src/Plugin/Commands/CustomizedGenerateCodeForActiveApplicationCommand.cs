/*
 * Wraps the host's code generation command for the active application. It shows a wait form,
 * deletes the VF init POUs and GVLs before compiling, and logs the compile time afterwards. All
 * state is static: the wait form and the current percentage are shared by the helper methods.
 * GenerateCodeInProgress is true from just before project preparation until the compile returns.
 * The progress bar steps through fixed values of 10 to 50 before the compile and 60 to 100 after
 * it; it does not follow the compile's own progress. On failure the flag is cleared and the form
 * closed before the exception is rethrown, so no time message is logged.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Diagnostics = System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using Evsatro.Devices.FunctionBlocks;
using Evsatro.Devices.ProjectUpdate;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Commands
{
    /// <summary>
    /// Replaces CoDeSys's GenerateCodeForActiveApplicationCommand to add visual progress bar
    /// </summary>
    [TypeGuid("{e55d15db-2792-495b-a4ea-a1f90740c4cd}")]
    public class CustomizedGenerateCodeForActiveApplicationCommand : BaseOveriddenCommand
    {
        private static bool _generateCodeInProgress;
        private static WaitForm _waitForm;
        private static double _currentWaitFormProgress;

        public static bool GenerateCodeInProgress => _generateCodeInProgress;

        public override System.Guid OriginalCommandGuid => CodeBase.Guids.CommandGuids.GenerateCodeCommandGuid;

        public override bool GetEnabled(ICommand originalCommand)
        {
            return originalCommand.Enabled;
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            // The stopwatch spans the whole command, including the wait form and the VF cleanup,
            // so the logged time is more than the compile alone.
            Diagnostics.Stopwatch watch = new Diagnostics.Stopwatch();
            watch.Start();

            OpenWaitForm();
            SetProgress(10);
            SetProgress(20);
            SetProgress(30);
            _generateCodeInProgress = true;

            IProject project;
            try
            {
                SetProgress(40);
                SetProgress(50);
                System.GC.Collect();

                // get project before compiling, because may (!!) be closed after compiling
                project = SystemInstances.Engine.Projects.PrimaryProject;

                // Delete all VF init POU and GVL
                ExecuteAllVFInitLanguageModelProvider.RemoveVFInitPouAndGvl(project.Handle);

                // If this throws, the flag is cleared and the form is closed before rethrowing.
                originalCommand.ExecuteBatch(arguments);
            }
            catch
            {
                _generateCodeInProgress = false;
                CloseWaitForm();
                throw;
            }

            // The flag is cleared only after the compile returns and memory is collected.
            System.GC.Collect();
            _generateCodeInProgress = false;
            SetProgress(60);
            SetProgress(70);
            SetProgress(80);
            SetProgress(90);
            SetProgress(100);

            CloseWaitForm();
            watch.Stop();

            var logMessage = string.Format(CultureInfo.InvariantCulture, Strings.CustomizedGenerateCodeForActiveApplicationCommand_CompilationTime,
                                           watch.Elapsed.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture));

            // The elapsed time is formatted as hh:mm:ss, so 83 seconds gives 00:01:23. It is
            // logged as an Information message against the project read before compiling.
            CodeBase.Messages.CompilationMessageStore.AddMessage(new CodeBase.Messages.Message(project.Handle, System.Guid.Empty, logMessage,
                                                                 _3S.ElreVia.Core.Messages.Severity.Information, false, -1, 0, 0));
        }

        private static void OpenWaitForm()
        {
            // Only one wait form exists at a time; a second open keeps the current form and its
            // progress.
            if (_waitForm == null)
            {
                _waitForm = new WaitForm();
                _waitForm.Show(SystemInstances.FrameForm.Handle, string.Format(CultureInfo.InvariantCulture, Strings.CustomizedGenerateCodeForActiveApplicationCommand_PleaseWait, ProductOEMCustomization.Name));
                SetWaitFormProgress();
            }
        }

        private static void CloseWaitForm()
        {
            if (_waitForm != null)
            {
                _waitForm.CloseDelayed();
                // Clearing the field lets the next OpenWaitForm create a fresh form.
                _waitForm = null;
            }
        }

        private static void SetWaitFormProgress()
        {
            if (_waitForm != null)
            {
                // Fractional progress is truncated to an int, so 42.7 shows as 42.
                _waitForm.ProgressBar = (int)_currentWaitFormProgress;
            }
        }

        private static void SetProgress(double value)
        {
            _currentWaitFormProgress = value;
            SetWaitFormProgress();
        }

        private static void IncrementPercent(double value)
        {
            _currentWaitFormProgress += value;
            SetWaitFormProgress();
        }
    }
}
