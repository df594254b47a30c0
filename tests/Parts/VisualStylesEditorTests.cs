/*
 * Drives the style editor's main window through its commands and batch options against the shared
 * host. It covers opening, Save, Save As, closing with the unsaved-changes prompt, recent files,
 * creating a style on a base, opening an installed style as a copy, tree edits with undo and redo,
 * languages and validation. The helpers find a command by type among the form's commands, open a
 * freshly written style file, switch the style control to a page and dig that page out three
 * container levels down. Dialogs are answered by timer callbacks and prompts by the recorder's
 * preset answer, and each test removes the sources and installs it made.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.VisualStyles.Editor;
using PELTELOR.VisualStylesEditor;
using OptionsHelper = PELTELOR.VisualStylesEditor.OptionsHelper;
using PELTELOR.VisualStylesEditor.Commands;
using Xunit;

namespace Tests.Parts
{
    [Collection("VisualStyles")]
    public class VisualStylesEditorTests : IDisposable
    {
        public void Dispose() => VisualStylesHost.Stop();

        /// <summary>
        /// Single fails unless the form holds exactly one command of that type, so each command
        /// class is looked up as a unique instance.
        /// </summary>
        private static T Command<T>(MainForm form) where T : ICommandBase => form.Commands.OfType<T>().Single();

        /// <summary>
        /// Starts the host before the form is made, writes a style named "Edited" into a fresh
        /// folder, and opens it through FileCommandHelper. The caller owns the returned form and
        /// disposes it.
        /// </summary>
        private static MainForm OpenStyle(out string stFile)
        {
            VisualStylesHost.Start();
            MainForm form = new MainForm();
            stFile = VisualStylesHost.WriteStyle(VisualStylesHost.NewFolder(), "Acme", "Edited");
            FileCommandHelper.OpenFile(form, stFile);
            return form;
        }

        /// <summary>
        /// The form must have an open style, because StyleControlAndModel is dereferenced. The
        /// control is switched to the requested page before it is returned.
        /// </summary>
        private static StyleControl StyleControlOf(MainForm form, StyleControlPageType page)
        {
            StyleControl control = (StyleControl)form.StyleControlAndModel.Control;
            control.SelectedPageType = page;
            return control;
        }

        /// <summary>
        /// Searches exactly three levels down: the control's children, their children, then theirs.
        /// Single fails if the page type is missing at that depth or appears twice.
        /// </summary>
        private static T Page<T>(StyleControl control) where T : Control =>
            control.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<Control>()).SelectMany(c => c.Controls.OfType<T>()).Single();

        /// <summary>
        /// Entry names in model order, used for both membership and ordering checks.
        /// </summary>
        private static string[] EntryNames(StyleControl control) => control.DataModel.Entries.Select(e => e.Name).ToArray();

        /// <summary>Answers the dialog a batch option opens, while it is shown.</summary>
        private static void AnswerDialog<T>(Action<T> fill) where T : Form
        {
            // Polls every 50 ms. Ticks before a T dialog is open return, and the first tick that
            // finds one disposes the timer, fills the dialog, then clicks its accept button. This
            // must be armed before the call that shows the dialog.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (dlg == null)
                    return;
                timer.Dispose();
                fill(dlg);
                ((Button)dlg.AcceptButton).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void TheMainWindowOffersTheCommandsFoundByTypeGuid()
        {
            VisualStylesHost.Start();
            using (MainForm form = new MainForm())
            {
                // Top-level menus in this order, built from the commands the component manager
                // supplied.
                Assert.Equal(new[] { "File", "Edit", "Styles", "Localization" }, form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(24, form.Commands.Count());
                // With no style open, New is enabled and Save is not.
                Assert.True(Command<FileNewCommand>(form).Enabled(form));
                Assert.False(Command<FileSaveCommand>(form).Enabled(form));
            }
        }

        [Fact]
        public void NewWithBaseFromTheCommandLineCreatesAStyleOnItsBase()
        {
            IVisualizationStylesRepository2 repository = VisualStylesHost.Start();
            // A uniquely named source in its own temp folder, so its styles never mix with other
            // sources. It is removed again in finally.
            IRepositorySource source = repository.Sources.Add("test-" + Guid.NewGuid().ToString("N"), VisualStylesHost.NewFolder());
            try
            {
                repository.InstallVisualizationStyle(source, VisualStylesHost.WriteStyle(VisualStylesHost.NewFolder(), "Acme", "Base"));
                string stNew = Path.Combine(VisualStylesHost.NewFolder(), "Mine");
                using (MainForm form = new MainForm())
                {
                    // The dialog answer is armed first; the batch option then opens the New dialog
                    // with the base style preset.
                    AnswerDialog<NewStyleDlg>(dlg => dlg.Path = stNew);
                    form.RunBatchOptions(new CommandLine(new[] { "--newwithbase=Acme::Base::1.0.0.0" }));

                    // The path was given without an extension, and the saved file gets
                    // ".visustyle.xml" appended.
                    Assert.Equal(stNew + ".visustyle.xml", form.StyleControlAndModel.Path);
                    Assert.Contains("<BaseStyle>Acme::Base::1.0.0.0</BaseStyle>", File.ReadAllText(form.StyleControlAndModel.Path));
                    // Entries that come from the base style are present in the new model and
                    // flagged FromBaseStyle.
                    Assert.Contains(StyleControlOf(form, StyleControlPageType.StyleEntries).DataModel.Entries, e => e.Name == "Color.Background" && e.FromBaseStyle);
                    // The new file goes to the top of the recent-files list.
                    Assert.Equal(stNew + ".visustyle.xml", OptionsHelper.PickListItems.First());
                }
            }
            finally
            {
                repository.Sources.Remove(source);
            }
        }

        [Fact]
        public void SaveSaveAsRecentFilesAndCloseWithItsPrompt()
        {
            string stFile;
            using (MainForm form = OpenStyle(out stFile))
            {
                StyleControl control = StyleControlOf(form, StyleControlPageType.StyleEntries);
                Page<StyleControlStyles>(control).SelectPath("Color.Background");
                // Editing a value marks the model modified, which the window title shows as a
                // trailing " *".
                Page<StyleControlStyles>(control).ApplyEdit(StyleControlStylesNode.VALUE_COLUMN, "7");
                Assert.EndsWith(" *", form.Text);
                form.ExecuteCommand(Command<FileSaveCommand>(form));
                Assert.Contains("Value=\"7\"", File.ReadAllText(stFile));
                Assert.False(form.StyleControlAndModel.Modified);

                string stCopy = Path.Combine(VisualStylesHost.NewFolder(), "Copy.visustyle.xml");
                // SaveAs returns true, and from then on the model's path is the copy's path, so
                // later saves go to the copy.
                Assert.True(form.StyleControlAndModel.SaveAs(stCopy));
                Assert.Equal(stCopy, form.StyleControlAndModel.Path);

                // A second edit makes the copy modified again, so that Close has to prompt.
                Page<StyleControlStyles>(control).ApplyEdit(StyleControlStylesNode.VALUE_COLUMN, "8");
                // Cancel at the prompt aborts the close and keeps the style open. No then closes
                // it without saving.
                VisualStylesHost.Messages.Answer = PromptResult.Cancel;
                form.ExecuteCommand(Command<FileCloseCommand>(form));
                Assert.NotNull(form.StyleControlAndModel);
                VisualStylesHost.Messages.Answer = PromptResult.No;
                form.ExecuteCommand(Command<FileCloseCommand>(form));
                Assert.Null(form.StyleControlAndModel);

                FilePickListCommand recent = Command<FilePickListCommand>(form);
                // The recent-files sub-command for the original file is picked by its text ending
                // with that path, and executing it reopens that file.
                form.ExecuteCommand(recent, recent.SubCommands.First(s => s.EndsWith(stFile)));
                Assert.Equal(stFile, form.StyleControlAndModel.Path);
            }
        }

        [Fact]
        public void OpenAsCopyRenamesTheCopyAndSaveAndInstallPutsItIntoTheSystemRepository()
        {
            IVisualizationStylesRepository2 repository = VisualStylesHost.Start();
            // The system repository is the one source marked Internal. Styles installed there are
            // uninstalled in finally, because the source itself stays.
            IRepositorySource system = repository.Sources.Single(s => s.Internal);
            repository.InstallVisualizationStyle(system, VisualStylesHost.WriteStyle(VisualStylesHost.NewFolder(), "Acme", "Shipped"));
            try
            {
                using (MainForm form = new MainForm())
                {
                    string stDest = VisualStylesHost.NewFolder();
                    // The copy's destination is set in the dialog. The batch option then copies
                    // Acme::Shipped into that folder under its own file name.
                    AnswerDialog<OpenExistingAsCopyDlg>(dlg => dlg.Destination = stDest);
                    form.RunBatchOptions(new CommandLine(new[] { "--openwithcopy=Acme::Shipped::1.0.0.0" }));

                    Assert.Equal(Path.Combine(stDest, "Shipped.visustyle.xml"), form.StyleControlAndModel.Path);
                    // The copy opens with its General name changed to "MyStyle".
                    Assert.Equal("MyStyle", StyleControlOf(form, StyleControlPageType.General).DataModel.Name);

                    // Save and Install writes the renamed copy and installs it into the system
                    // source under its new id.
                    form.ExecuteCommand(Command<FileSaveAndInstallCommand>(form));
                    Assert.NotNull(repository.FindStyle("MyCompany::MyStyle::1.0.0.0", system));
                }
            }
            finally
            {
                // Both the original and the installed copy are removed, even when an assertion
                // fails.
                repository.UninstallVisualizationStyle(system, "Acme::Shipped::1.0.0.0");
                repository.UninstallVisualizationStyle(system, "MyCompany::MyStyle::1.0.0.0");
            }
        }

        [Fact]
        public void StyleTreeCommandsChangeTheEntriesAndUndoRedoFollows()
        {
            string stFile;
            using (MainForm form = OpenStyle(out stFile))
            {
                StyleControl control = StyleControlOf(form, StyleControlPageType.StyleEntries);
                StyleControlStyles page = Page<StyleControlStyles>(control);
                page.SelectPath("Color.Background");
                // Add Child creates "NewEntry" under the selected entry. Add Sibling then creates
                // a sibling of it whose name gets the suffix 1 to stay unique.
                form.ExecuteCommand(Command<StyleAddChildCommand>(form));
                Assert.Contains("Color.Background.NewEntry", EntryNames(control));
                form.ExecuteCommand(Command<StyleAddSiblingCommand>(form));
                Assert.Contains("Color.Background.NewEntry1", EntryNames(control));

                page.SelectPath("Font");
                // Moving the "Font" group up places it before the Color entries, so "Font.Default"
                // becomes the first entry.
                form.ExecuteCommand(Command<StyleMoveUpCommand>(form));
                Assert.Equal("Font.Default", EntryNames(control)[0]);
                form.ExecuteCommand(Command<StyleSortOrderCommand>(form));
                // After sorting, the entries are in ordinal (case-sensitive, character-code)
                // order.
                Assert.Equal(EntryNames(control).OrderBy(n => n, StringComparer.Ordinal), EntryNames(control));

                page.SelectPath("Font.Default");
                form.ExecuteCommand(Command<EditCopyCommand>(form));
                // Pasting a copy next to the original renames it with the suffix 1. Delete then
                // removes that pasted entry.
                form.ExecuteCommand(Command<EditPasteCommand>(form));
                Assert.Contains("Font.Default1", EntryNames(control));
                form.ExecuteCommand(Command<EditDeleteCommand>(form));
                Assert.DoesNotContain("Font.Default1", EntryNames(control));

                // Undo brings back the deleted entry and Redo deletes it again, so the undo stack
                // holds the delete as one step.
                form.ExecuteCommand(Command<EditUndoCommand>(form));
                Assert.Contains("Font.Default1", EntryNames(control));
                form.ExecuteCommand(Command<EditRedoCommand>(form));
                Assert.DoesNotContain("Font.Default1", EntryNames(control));
            }
        }

        [Fact]
        public void LanguagesAreAddedRenamedAndRemoved()
        {
            string stFile;
            using (MainForm form = OpenStyle(out stFile))
            {
                StyleControl control = StyleControlOf(form, StyleControlPageType.Strings);
                form.ExecuteCommand(Command<LocalizationAddLanguageCommand>(form));
                // A new language is appended with the default name "Language" after the file's
                // "en".
                Assert.Equal(new[] { "en", "Language" }, control.DataModel.Languages);
                Assert.True(Command<LocalizationRenameLanguageCommand>(form).Enabled(form));
                // Renaming to a name that is already used ("en") is refused with false. A free
                // name ("de") is accepted.
                Assert.False(Page<StyleControlLocalization>(control).RenameLanguage("Language", "en"));
                Assert.True(Page<StyleControlLocalization>(control).RenameLanguage("Language", "de"));
                Page<StyleControlLocalization>(control).SelectedLanguage = "en";
                // Removing "en" also drops its text from every string, here the "Greeting" string.
                form.ExecuteCommand(Command<LocalizationRemoveLanguageCommand>(form));
                Assert.Equal(new[] { "de" }, control.DataModel.Languages);
                Assert.DoesNotContain("en", control.DataModel.Strings["Greeting"].Keys);
            }
        }

        [Fact]
        public void ValidateReportsAnInvalidEntryName()
        {
            string stFile;
            using (MainForm form = OpenStyle(out stFile))
            {
                form.ExecuteCommand(Command<StyleValidateCommand>(form));
                // A valid style yields exactly one information message.
                Assert.Single(VisualStylesHost.Messages.Infos);

                StyleControl control = StyleControlOf(form, StyleControlPageType.StyleEntries);
                Page<StyleControlStyles>(control).SelectPath("Color.Background");
                // A name with a space is accepted by the edit, and only Validate reports it. The
                // error names the full path "Color.Back ground".
                Page<StyleControlStyles>(control).ApplyEdit(StyleControlStylesNode.NAME_COLUMN, "Back ground");
                form.ExecuteCommand(Command<StyleValidateCommand>(form));
                Assert.Contains("Color.Back ground", Assert.Single(VisualStylesHost.Messages.Errors));
            }
        }
    }
}
