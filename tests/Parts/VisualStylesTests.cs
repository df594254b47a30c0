/*
 * Holds the shared host and file helpers for all style tests, together with the repository and
 * style-control tests. The host starts the component manager once per process with the editor's
 * embedded profile, creates the system instances and initializes the engine. Later starts put that
 * same manager back into ComponentManager's private static singleton field by reflection, and Stop
 * clears the field after each test. User messages go to a recorder whose lists and prompt answer
 * are reset on every start. Style files are XML written into fresh temp folders, with three
 * default entries and one English "Greeting" string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.VisualStyles.Editor;
using PELTELOR.VisualStylesEditor;
using Xunit;

namespace Tests.Parts
{
    /// <summary>Records what the program tells the user and answers prompts as the test sets.</summary>
    internal class StyleMessageRecorder : IMessageService
    {
        public List<string> Errors { get; } = new List<string>();
        public List<string> Infos { get; } = new List<string>();
        public PromptResult Answer { get; set; } = PromptResult.Yes;

        /// <summary>
        /// The message key is ignored, and only the text is kept for assertions.
        /// </summary>
        public void Error(string stMessage, string stMessageKey) => Errors.Add(stMessage);
        public void Information(string stMessage, string stMessageKey) => Infos.Add(stMessage);
        /// <summary>
        /// Returns the preset Answer whatever choice and default the caller offers.
        /// </summary>
        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey) => Answer;
    }

    /// <summary>
    /// Starts the PELTELOR component manager the way the style editor does: its embedded profile, the system
    /// instances (the styles repository among them), the engine. Once per test run, as in a process.
    /// </summary>
    internal static class VisualStylesHost
    {
        internal static readonly StyleMessageRecorder Messages = new StyleMessageRecorder();
        /// <summary>
        /// Reflection handle on the private static field "s_singleton". If the field is not found,
        /// GetField returns null, and Start and Stop then throw NullReferenceException.
        /// </summary>
        private static readonly System.Reflection.FieldInfo s_singleton = typeof(ComponentManager).GetField("s_singleton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        /// <summary>
        /// The manager created on the first start. Later starts put this same instance back as the
        /// singleton.
        /// </summary>
        private static ComponentManager s_own;
        /// <summary>
        /// Set on the first start only. The tests that use the host run one at a time in their
        /// collection, so the flag is read and set without locking.
        /// </summary>
        private static bool s_bStarted;

        internal static IVisualizationStylesRepository2 Start()
        {
            if (!s_bStarted)
            {
                s_bStarted = true;
                // the run's other tests share this process: the engine stays the one their platform started
                CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
                // Reads SystemInstances.Engine before the new component manager is created.
                // KeepAlive only takes the value.
                GC.KeepAlive(SystemInstances.Engine);
                s_own = new ComponentManager();
                // The profile comes from the editor assembly's manifest resources, and the stream
                // is disposed after reading. A wrong resource name gives a null stream.
                using (Stream profile = typeof(MainForm).Assembly.GetManifestResourceStream("PELTELOR.VisualStylesEditor.Resources.Visual Styles Editor.profile"))
                    ComponentManager.Singleton.SetActiveProfile("Visual Style Editor", Profile.FromStream(profile));
                // The recorder is installed before the system instances are created and the engine
                // is initialized.
                SystemInstances.MessageService = Messages;
                ComponentManager.Singleton.CreateSystemInstances(null);
                SystemInstances.Engine.Initialize();
            }
            else
                s_singleton.SetValue(null, s_own);
            // The reset on every start means that each test sees only its own messages and the
            // default answer Yes.
            Messages.Errors.Clear();
            Messages.Infos.Clear();
            Messages.Answer = PromptResult.Yes;
            return Common.StylesRepository;
        }

        /// <summary>
        /// After a styles test the run's other tests are in the program again: its component manager is the one joined to
        /// the platform (a separate program's, as the style editor's, does not stand beside it in one process).
        /// </summary>
        internal static void Stop() => s_singleton.SetValue(null, null);

        internal static string NewFolder()
        {
            // A unique folder under the temp path, "vs-" followed by 32 hex digits. Nothing here
            // deletes it.
            string stFolder = Path.Combine(Path.GetTempPath(), "vs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(stFolder);
            return stFolder;
        }

        /// <summary>
        /// Arguments go into the XML exactly as given, so callers pass plain names and well-formed
        /// entry markup. The file is named after the style.
        /// </summary>
        internal static string WriteStyle(string stFolder, string stCompany, string stName, string stBase = null, string stEntries = null)
        {
            string stFile = Path.Combine(stFolder, stName + ".visustyle.xml");
            // The style id is company::name::1.0.0.0. BaseStyle is written only when stBase is
            // given, and the three default entries only when stEntries is null.
            File.WriteAllText(stFile, "<VisualizationStyle><General><StyleInfo><Name>" + stName + "</Name><Company>" + stCompany + "</Company><Version>1.0.0.0</Version>"
                + (stBase == null ? "" : "<BaseStyle>" + stBase + "</BaseStyle>") + "</StyleInfo></General><Entries>"
                + (stEntries ?? "<Entry Name=\"Color.Background\" Type=\"Int\" Value=\"-1\" /><Entry Name=\"Color.Foreground\" Type=\"Int\" Value=\"-16777216\" /><Entry Name=\"Font.Default\" Type=\"Font\" Value=\"Arial,12,Regular\" />")
                + "</Entries><Strings><Language Name=\"en\" /><String Id=\"Greeting\"><Text Language=\"en\">Hello</Text></String></Strings></VisualizationStyle>");
            return stFile;
        }
    }

    [Collection("VisualStyles")]
    public class VisualStylesTests : IDisposable
    {
        public void Dispose() => VisualStylesHost.Stop();

        [Fact]
        public void RepositoryInstallsListsFindsAndUninstallsAStyle()
        {
            IVisualizationStylesRepository2 repository = VisualStylesHost.Start();
            IRepositorySource source = repository.Sources.Add("test-" + Guid.NewGuid().ToString("N"), VisualStylesHost.NewFolder());
            try
            {
                string stFile = VisualStylesHost.WriteStyle(VisualStylesHost.NewFolder(), "Acme", "Plain");
                repository.InstallVisualizationStyle(source, stFile);

                // A listed style's display name is its full id, company::name::version.
                Assert.Contains(repository.GetAllStyles(source), i => i.DisplayName == "Acme::Plain::1.0.0.0");
                IVisualizationStyle style = repository.FindStyle("Acme::Plain::1.0.0.0");
                // The entry and the localized string are read back with the values the file was
                // written with.
                Assert.Equal(-1, style.GetEntry("Color.Background").Value);
                Assert.Equal("Hello", style.GetString("Greeting", "en"));

                repository.UninstallVisualizationStyle(source, "Acme::Plain::1.0.0.0");
                // After uninstalling, FindStyle returns null rather than throwing.
                Assert.Null(repository.FindStyle("Acme::Plain::1.0.0.0"));
            }
            finally
            {
                repository.Sources.Remove(source);
            }
        }

        [Fact]
        public void AStyleIsUsableOnlyWithItsWholeBaseStyleChain()
        {
            IVisualizationStylesRepository2 repository = VisualStylesHost.Start();
            IRepositorySource source = repository.Sources.Add("test-" + Guid.NewGuid().ToString("N"), VisualStylesHost.NewFolder());
            try
            {
                string stFolder = VisualStylesHost.NewFolder();
                repository.InstallVisualizationStyle(source, VisualStylesHost.WriteStyle(stFolder, "Chain", "Derived", "Chain::Base::1.0.0.0", "<Entry Name=\"Color.Background\" Type=\"Int\" Value=\"5\" />"));
                // With its base missing, the derived style is not returned by FindStyle.
                // FindStyleUnchecked still finds it in that source.
                Assert.Null(repository.FindStyle("Chain::Derived::1.0.0.0"));
                Assert.NotNull(repository.FindStyleUnchecked("Chain::Derived::1.0.0.0", source));

                repository.InstallVisualizationStyle(source, VisualStylesHost.WriteStyle(stFolder, "Chain", "Base"));
                IVisualizationStyle derived = repository.FindStyle("Chain::Derived::1.0.0.0");
                // Once the base is installed, the derived style's own Background (5) overrides the
                // base, and Foreground is inherited from the base's file.
                Assert.Equal(5, derived.GetEntry("Color.Background").Value);
                Assert.Equal(-16777216, derived.GetEntry("Color.Foreground").Value);

                // This rewrites Base's file in the same folder with Derived as its base, so each
                // style is the other's base. Neither is listed after that.
                repository.InstallVisualizationStyle(source, VisualStylesHost.WriteStyle(stFolder, "Chain", "Base", "Chain::Derived::1.0.0.0"));
                Assert.DoesNotContain(repository.GetAllStyles(source), i => i.Name == "Derived" || i.Name == "Base");
            }
            finally
            {
                repository.Sources.Remove(source);
            }
        }

        [Fact]
        public void AStyleFileWithoutStyleInfoIsAParseError()
        {
            IVisualizationStylesRepository2 repository = VisualStylesHost.Start();
            string stFile = Path.Combine(VisualStylesHost.NewFolder(), "Broken.visustyle.xml");
            // The file has entries but no General/StyleInfo, so it has no name, company or version
            // to form an id from.
            File.WriteAllText(stFile, "<VisualizationStyle><Entries /></VisualizationStyle>");
            Assert.Throws<VisualStyleParseException>(() => repository.CreateVisualizationStyle(stFile));
        }

        [Fact]
        public void TheStyleControlEditsAStyleWithUndo()
        {
            VisualStylesHost.Start();
            // The style control is created by its type GUID through the component manager the host
            // restored.
            StyleControl control = (StyleControl)ComponentManager.Singleton.CreateInstance(new Guid("{E5A4A9F3-449E-41d6-BC76-7766FE97E319}"));
            StyleModel model = StyleModel.Load(VisualStylesHost.WriteStyle(VisualStylesHost.NewFolder(), "Acme", "Edit"), false);
            control.SetModel(model);
            // The same three-level search as the editor tests' Page helper.
            StyleControlStyles page = control.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<Control>()).SelectMany(c => c.Controls.OfType<StyleControlStyles>()).Single();

            Assert.True(page.SelectPath("Color.Background"));
            page.ApplyEdit(StyleControlStylesNode.VALUE_COLUMN, "42");
            // The edited text "42" is stored as the integer 42.
            Assert.Equal(42, model.DataModel.Entries.Single(e => e.Name == "Color.Background").Value);
            Assert.True(model.Modified);

            // Undo through the standard command returns the value to -1 and clears Modified, so
            // Modified tracks the undo position.
            control.ExecuteStandardCommand(Guids.EditUndo);
            Assert.Equal(-1, model.DataModel.Entries.Single(e => e.Name == "Color.Background").Value);
            Assert.False(model.Modified);
        }
    }

    /// <summary>
    /// DisableParallelization runs this collection's tests one at a time and never alongside any
    /// other collection. This matters because they all share the process-wide singleton, the
    /// messages and the options file.
    /// </summary>
    [CollectionDefinition("VisualStyles", DisableParallelization = true)]
    public class VisualStylesCollection
    {
    }
}
