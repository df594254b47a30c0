/*
 * Tests the export and import of online variables on a project whose global variable list declares
 * three variables, one each of INT, BOOL and REAL. The constructor swaps the engine's message
 * service for a recorder so that information messages can be asserted. Dispose puts the old
 * service back, logs out every project, closes everything and deletes the variables file.
 * LoggedInProject builds and downloads the project and sets `file`. Because each command blocks in
 * a modal dialog, WinForms timers poll the open forms on the UI thread and drive them. The file is
 * read and written through the `SdcConfiguration` AES helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.GVLObject;
using Evsatro.DiagramEditor.ExportImportOnlineVariables.Forms;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// 048's export and import of online variables from the frame's Online menu, on a project with a
    /// global variable list, built, downloaded and logged in to the in-process device.
    /// </summary>
    public class DiagramEditorOnlineVariablesTests : IDisposable
    {
        /// <summary>
        /// Command ids passed to `CommandManager.ExecuteCommand`, for the download after a build
        /// and for the export and import.
        /// </summary>
        private static readonly Guid DownloadCommand = new Guid("{0e1c5a8f-3d27-4b6e-9f41-7a2b8c6d5e93}");
        private static readonly Guid ExportCommand = new Guid("{1511eb2b-22ab-4f34-9c83-92c2199335d6}");
        private static readonly Guid ImportCommand = new Guid("{1ad3f8ef-1b3a-49dd-8694-aeb23e5d8fd8}");
        /// <summary>
        /// Used twice, as the GVL object's text and parsed into the language model, so the object
        /// and the model declare the same variables.
        /// </summary>
        private const string Declarations = "VAR_GLOBAL\n    a : INT;\n    on : BOOL;\n    level : REAL;\nEND_VAR\n";

        private readonly RecordingMessageService messages = new RecordingMessageService();
        /// <summary>
        /// The engine's message service before the swap, put back by Dispose so that later tests
        /// see the normal service.
        /// </summary>
        private readonly IMessageService shown;
        /// <summary>
        /// Null until LoggedInProject runs, so Dispose deletes a file only when a test got that
        /// far.
        /// </summary>
        private string file;

        public DiagramEditorOnlineVariablesTests()
        {
            var engine = (IEngine2)CorePlatform.Get<IEngine>();
            shown = engine.MessageService;
            engine.SetMessageService(messages);
        }

        public void Dispose()
        {
            ((IEngine2)CorePlatform.Get<IEngine>()).SetMessageService(shown);
            // The service keeps its monitoring in static state, so it is cleared to keep one
            // test's watched variables out of the next.
            Evsatro.DiagramEditor.ExportImportOnlineVariables.ExportImportOnlineVarsService.ClearMonitoring();
            var projects = (ProjectManager)CorePlatform.Get<IEngine>().Projects;
            foreach (var project in projects.Projects)
            {
                // A logged-in application is logged out before CloseAll tears the projects down.
                var application = CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication);
                if (application.IsLoggedIn)
                    application.Logout();
            }
            CorePlatform.CloseAll();
            if (file != null)
                File.Delete(file);
        }

        private static CommandManager Commands => (CommandManager)CorePlatform.Get<IEngine>().CommandManager;

        /// <summary>A Nexto project whose application holds the list GVL, built and downloaded through the frame's commands.</summary>
        private OnlineApplication LoggedInProject()
        {
            var project = DiagramEditorViewTests.NextoProject();
            // in a folder, as a saved project is: the export's save dialog opens there, wherever another dialog was
            project.Path = Path.GetFullPath(project.Path);
            DiagramEditorViewTests.AddCpu(project);
            var gvl = new GVLObject();
            gvl.TextDocument.Text = Declarations;
            // The returned object guid is given to the language model's list below, so the list
            // and the GVL object refer to the same object.
            Guid gvlGuid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), gvl, "GVL", -1);
            var builder = new LanguageModelBuilder();
            // The language model is assembled by hand and put in the manager so that expressions
            // such as GVL.a resolve, both for the build and for Watch.
            ILanguageModel model = builder.CreateLanguageModel(project.ActiveApplication, Guid.Empty);
            ILMGlobVarlist list = builder.CreateGlobVarlist("GVL", gvlGuid);
            list.Interface = builder.ParseInterfaceSnippet(Declarations, false);
            model.AddGlobalVariableList(list);
            CorePlatform.Get<ILanguageModelManager>().PutLanguageModel((ILanguageModelProvider)model, true);
            // The build has to come before the download, which sends the built application.
            Commands.ExecuteCommand(CodeBase.Guids.CommandGuids.BuildCommandGuid, new string[0]);
            Commands.ExecuteCommand(DownloadCommand, new string[0]);
            // the file the import command reads, beside the project
            file = Path.ChangeExtension(project.Path, null) + "_OnlineVarsRef" + Evsatro.DiagramEditor.ExportImportOnlineVariables.ExportImportOnlineVarsService.Extension;
            return (OnlineApplication)CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication);
        }

        /// <summary>
        /// Walks every descendant depth first, so controls nested in panels of the save dialog are
        /// found too.
        /// </summary>
        private static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Single throws when a name matches no control or several, so a renamed control fails the
        /// test rather than being skipped.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>Runs the export command as the frame does: all objects are checked and loaded, and exported to the file.</summary>
        private List<string> ExportAll()
        {
            var listed = new List<string>();
            // ExecuteCommand does not return while the export form is modal, so the form is driven
            // from ticks of this timer, which run inside that modal loop.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // the save dialog asks where to: the import command's file
                var save = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm");
                if (save != null)
                {
                    // The timer stops once the save dialog appears, so nothing more is done after
                    // the file name is given.
                    timer.Stop();
                    All(save).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.ChangeExtension(file, null);
                    All(save).OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    return;
                }
                var form = Application.OpenForms.OfType<ExportOnlineVariableForm>().FirstOrDefault();
                // The empty list marks the first tick that finds the form, so the form is filled
                // once and later ticks leave it alone.
                if (form != null && listed.Count == 0)
                {
                    // Each checked item is recorded as key and value, for example "GVL 3" as the
                    // first test expects.
                    listed.AddRange(Find<CheckedListBox>(form, "clbObjsExport").Items.Cast<KeyValuePair<string, int>>().Select(item => item.Key + " " + item.Value));
                    Find<Button>(form, "bntSelectAll").PerformClick();
                    Find<Button>(form, "bntLoadVars").PerformClick();
                    listed.AddRange(Find<ListBox>(form, "lbLoadedVariables").Items.Cast<string>());
                    // The export click is posted rather than made inside the tick, so the tick
                    // returns first and a later tick can find the save dialog that the export
                    // opens.
                    form.BeginInvoke(new Action(() =>
                    {
                        Find<Button>(form, "bntExport").PerformClick();
                        form.DialogResult = DialogResult.OK;
                    }));
                }
            };
            try
            {
                timer.Start();
                Commands.ExecuteCommand(ExportCommand, new string[0]);
            }
            finally
            {
                // Disposed in finally, so a failing command cannot leave a running timer to act on
                // later tests' forms.
                timer.Dispose();
            }
            return listed;
        }

        private static IOnlineVarRef Watch(OnlineApplication application, string expression)
        {
            return CorePlatform.Get<IOnlineManager8>().CreateWatch(CorePlatform.Get<ILanguageModelManager>().GetVarReference(application.ApplicationGuid, expression));
        }

        private static string Decrypted(string path) => Encoding.UTF8.GetString(Evsatro.Devices.SdcConfiguration.DecryptAES(File.ReadAllBytes(path)));

        /// <summary>
        /// Newlines become Environment.NewLine before encryption, matching the separator that the
        /// export test splits its decrypted text on.
        /// </summary>
        private void WriteFile(string text) => File.WriteAllBytes(file, Evsatro.Devices.SdcConfiguration.EncryptAES(Encoding.UTF8.GetBytes(text.Replace("\n", Environment.NewLine))));

        [Fact]
        public void TheExportCommandWritesTheLoadedVariablesWithTheirOnlineValuesToTheFile()
        {
            var application = LoggedInProject();
            application.SetValue("GVL.a", 12);
            application.SetValue("GVL.on", true);
            // GVL.level is forced through a prepared watch value, while a and on are only written,
            // so the file's two sections both get entries.
            var forced = Watch(application, "GVL.level");
            forced.PreparedValue = 2.5;
            application.ForceVariables(new[] { forced });

            var listed = ExportAll();

            // The checked-list item comes first, then the loaded variables in declaration order.
            Assert.Equal(new[] { "GVL 3", "GVL.a", "GVL.on", "GVL.level" }, listed);
            // the decrypted text ends in the zeros that fill its last block
            string text = Decrypted(file).TrimEnd('\0');
            // 2.5 is formatted with the current culture here, so the expected line matches however
            // the export formats a REAL.
            Assert.Equal(new[] { "#WrittenValues", "GVL.a := 12 {TYPE = " + TypeClass.Int + "}", "GVL.on := True {TYPE = " + TypeClass.Bool + "}", "#ForcedValues", "GVL.level := " + 2.5 + " {TYPE = " + TypeClass.Real + "}" },
                text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Contains(messages.Informations, m => m == Evsatro.Resources.Strings.ExportOnlineVariableForm_ExportDone);
        }

        [Fact]
        public void TheImportCommandWritesTheFilesValuesAndForcesTheForcedOnes()
        {
            var application = LoggedInProject();
            WriteFile("#WrittenValues\nGVL.a := 7 {TYPE = " + TypeClass.Int + "}\nGVL.on := True {TYPE = " + TypeClass.Bool + "}\n#ForcedValues\nGVL.level := 1.5 {TYPE = " + TypeClass.Real + "}\n");

            // the success is told in a message box, closed as the user does
            int boxes = 0;
            var timer = new Timer { Interval = 50 };
            // Every message box open at a tick is counted and closed, so the import command can
            // return.
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => { boxes++; f.Close(); });
            timer.Start();
            try
            {
                Commands.ExecuteCommand(ImportCommand, new string[0]);
            }
            finally
            {
                timer.Dispose();
            }

            // An INT watch is compared as the string "7", while the REAL watch below is compared
            // as the double 1.5.
            Assert.Equal("7", Watch(application, "GVL.a").Value);
            var level = Watch(application, "GVL.level");
            Assert.Equal(1.5, level.Value);
            Assert.True(level.Forced);
            // Success is told in exactly one message box and not through the message service, so
            // no information is recorded.
            Assert.Equal(1, boxes);
            Assert.Empty(messages.Informations);
        }

        [Fact]
        public void ALineOfAnotherTypeOrOfNoVariableIsNotImportedAndReported()
        {
            var application = LoggedInProject();
            // GVL.a is given a BOOL while it is declared INT, and GVL.gone is not declared; only
            // GVL.on is a valid line.
            WriteFile("#WrittenValues\nGVL.a := TRUE {TYPE = " + TypeClass.Bool + "}\nGVL.gone := 1 {TYPE = " + TypeClass.Int + "}\nGVL.on := True {TYPE = " + TypeClass.Bool + "}\n#ForcedValues\n");

            // No timer closes message boxes here, so the command has to finish without showing a
            // modal box.
            Commands.ExecuteCommand(ImportCommand, new string[0]);

            Assert.Equal(true, Watch(application, "GVL.on").Value);
            // GVL.a was never written, so its watch still has no value after the rejected line.
            Assert.Null(Watch(application, "GVL.a").Value);
            Assert.Equal(new[] { Evsatro.Resources.Strings.OnlineVariableImport_ImportFail }, messages.Informations);
        }
    }
}
