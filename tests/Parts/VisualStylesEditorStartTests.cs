/*
 * Starts the style editor window in-process, through the shared host, and checks two start paths:
 * the recent files saved by the last run showing in the File menu, and File > New without a file
 * name. Both tests change process-wide state, namely the options file and the current directory,
 * and put it back in finally blocks. Dispose stops the host after each test, which clears the
 * component manager singleton. The "VisualStyles" collection runs these tests one at a time,
 * together with the other tests that share the host.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.VisualStylesEditor;
using PELTELOR.VisualStylesEditor.Commands;
using OptionsHelper = PELTELOR.VisualStylesEditor.OptionsHelper;
using Resources = PELTELOR.VisualStylesEditor.Properties.Resources;
using Xunit;

namespace Tests.Parts
{
    /// <summary>The style editor as a user starts it: its recent files from the last run, and File > New.</summary>
    [Collection("VisualStyles")]
    public class VisualStylesEditorStartTests : IDisposable
    {
        public void Dispose() => VisualStylesHost.Stop();

        [Fact]
        public void TheRecentFilesOfTheLastRunShowInTheFileMenuOfTheWindowMadeBeforeTheyWereLoaded()
        {
            VisualStylesHost.Start();
            // Keeps the options file's existing content, or null when there is no file, so that
            // the finally block can restore it exactly.
            string stSaved = File.Exists(OptionsHelper.OptionsFile) ? File.ReadAllText(OptionsHelper.OptionsFile) : null;
            string stFile = VisualStylesHost.WriteStyle(VisualStylesHost.NewFolder(), "Acme", "Recent");
            Directory.CreateDirectory(Path.GetDirectoryName(OptionsHelper.OptionsFile));
            // The options file is written with the one style path, which is the recent list that
            // the next load reads.
            File.WriteAllLines(OptionsHelper.OptionsFile, new[] { stFile });
            try
            {
                // in the order of the program's start: the window, then the saved states
                using (MainForm form = new MainForm())
                {
                    OptionsHelper.LoadDialogStates();
                    form.Show();
                    // The File menu is the first item of the main menu strip. Its drop-down is
                    // shown so that the sub-items are built and have their enabled state.
                    ToolStripMenuItem file = (ToolStripMenuItem)form.MainMenuStrip.Items[0];
                    file.ShowDropDown();

                    // The recent files item is found by its FilePickListCommand tag, not by its
                    // position. Single fails if no item or more than one carries that tag.
                    ToolStripMenuItem recent = file.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Tag is FilePickListCommand);
                    Assert.True(recent.Enabled);
                    // Each entry reads as its number, two spaces, then the full path, so the
                    // single saved file shows as "1  " + path.
                    Assert.Equal(new[] { "1  " + stFile }, recent.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                    file.HideDropDown();
                }
            }
            finally
            {
                // With no options file before the test, the written one is deleted; otherwise the
                // saved text is written back.
                if (stSaved == null)
                    File.Delete(OptionsHelper.OptionsFile);
                else
                    File.WriteAllText(OptionsHelper.OptionsFile, stSaved);
                // Reloads so that the restored options, not the test's list, are in memory for the
                // tests that follow.
                OptionsHelper.LoadDialogStates();
            }
        }

        [Fact]
        public void NewWithNoFileNameSaysSoAndCreatesNoFile()
        {
            VisualStylesHost.Start();
            string stFolder = VisualStylesHost.NewFolder();
            string stCurrent = Environment.CurrentDirectory;
            // The current directory is the empty new folder, so any file that New created relative
            // to it would show in the folder listing checked at the end.
            Environment.CurrentDirectory = stFolder;
            try
            {
                using (MainForm form = new MainForm())
                {
                    // Polls every 50 ms while the command shows the New dialog. Ticks before the
                    // dialog opens return, and the first tick that finds it disposes the timer, so
                    // it acts only once.
                    Timer timer = new Timer { Interval = 50 };
                    timer.Tick += (s, e) =>
                    {
                        NewStyleDlg dlg = Application.OpenForms.OfType<NewStyleDlg>().FirstOrDefault();
                        if (dlg == null)
                            return;
                        timer.Dispose();
                        // An empty path is the case under test. Accepting it reports the missing
                        // name and leaves the dialog open.
                        dlg.Path = "";
                        ((Button)dlg.AcceptButton).PerformClick();
                        // the dialog stays open after its error: the user cancels it
                        Assert.True(dlg.Visible);
                        ((Button)dlg.CancelButton).PerformClick();
                    };
                    timer.Start();
                    form.ExecuteCommand(form.Commands.OfType<FileNewCommand>().Single());

                    // The empty name gives exactly one error, the no-file-name text. No style
                    // model is opened and no file is written.
                    Assert.Equal(new[] { Resources.NoFileNameSpecified }, VisualStylesHost.Messages.Errors);
                    Assert.Null(form.StyleControlAndModel);
                    Assert.Empty(Directory.GetFiles(stFolder));
                }
            }
            finally
            {
                Environment.CurrentDirectory = stCurrent;
            }
        }
    }
}
