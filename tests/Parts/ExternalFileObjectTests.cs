/*
 * Exercises the external file object type through the components that the platform creates from
 * GUIDs. Files are added through the factory's wizard page, then opened, shown in the properties
 * view, listed for download and switched by a feature setting. The constructor prepares fresh
 * state for each test. It starts the visual styles host, registers the assembly's components, adds
 * a project with a new handle and a top-level device, and writes a one-word file in a new folder.
 * Dispose closes all projects and stops the host, and the VisualStyles collection keeps these
 * tests from running in parallel with others that use that host.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.Core.Options;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.ExternalFileObject;
using Xunit;

namespace Tests.Parts
{
    [Collection("VisualStyles")]
    public class ExternalFileObjectTests : IDisposable
    {
        public void Dispose()
        {
            CorePlatform.CloseAll();
            VisualStylesHost.Stop();
        }

        /// <summary>
        /// A static counter, so each per-test instance gets its own project handle, starting at
        /// 700.
        /// </summary>
        private static int s_nextHandle = 700;
        private readonly int _project = s_nextHandle++;
        private readonly ObjectManager _om = new ObjectManager();
        private readonly Frame _frame = (Frame)SystemInstances.Engine.Frame;
        private readonly Guid _device = Guid.NewGuid();
        private readonly string _file;

        public ExternalFileObjectTests()
        {
            VisualStylesHost.Start();
            // Registration lets ComponentManager create this assembly's factories and providers
            // from their GUIDs, as every test below does.
            ComponentManager.Singleton.RegisterAssembly(typeof(ExternalFileObjectFactory).Assembly);
            ((ProjectManager)SystemInstances.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(_project, "Files"), true);
            // The device has parent Guid.Empty, making it a top-level object that the files are
            // added under.
            _om.AddObject(_project, Guid.Empty, _device, new Device(), "PLC");
            _file = Path.Combine(VisualStylesHost.NewFolder(), "recipe.txt");
            File.WriteAllText(_file, "flour");
        }

        /// <summary>
        /// An empty Form that implements IWinFormWrapper, used as the component model's frame form
        /// before a file is opened.
        /// </summary>
        private class FrameWindow : Form, IWinFormWrapper
        {
        }

        /// <summary>
        /// An IObject whose only state is its meta object; that is enough for it to act as a parent
        /// in the object manager.
        /// </summary>
        private class Device : IObject
        {
            public IMetaObject MetaObject { get; set; }
        }

        /// <summary>
        /// Searches all nested children by name; Single fails the test if the name is missing or
        /// appears twice.
        /// </summary>
        private static T Find<T>(Control page, string stName) where T : Control => (T)page.Controls.Find(stName, true).Single();

        /// <summary>Fills the add-object dialog's wizard page and lets the frame add the object under the device.</summary>
        private IMetaObject Add(string stPath, string stMode, out string stMessage)
        {
            // Fills the factory's wizard page the way a user would: the path goes in the text box
            // and the radio button named by stMode is checked.
            IObjectFactory factory = (IObjectFactory)ComponentManager.Singleton.CreateInstance(new Guid("{4C43B3E6-1F1A-4E53-8B7E-9A2C1D5F6E27}"));
            Control page = factory.CreateWizardPage();
            Find<TextBox>(page, "_filePathTextBox").Text = stPath;
            Find<RadioButton>(page, stMode).Checked = true;
            // When the page is refused, the frame returns null and puts the reason in stMessage.
            return _frame.AddObject(factory, _project, _device, page, out stMessage);
        }

        [Fact]
        public void AnExternalFileIsAddedLinkedOrEmbedded()
        {
            string stMessage;
            IMetaObject linked = Add(_file, "_linkRadioButton", out stMessage);
            // The object takes the file's name without its extension.
            Assert.Equal("recipe", linked.Name);
            Assert.False(((IExternalFileObject)linked.Object).FileReference.Embedded);
            Assert.Equal(_file, ((IExternalFileObject)linked.Object).FileReference.GetAbsolutePath(true));

            IMetaObject embedded = Add(_file, "_embedRadioButton", out stMessage);
            // Deleting the source after embedding proves the content is kept in the project,
            // because the edit path still holds flour.
            File.Delete(_file);
            string stEditPath = ((IExternalFileObject)embedded.Object).FileReference.GetEditPath();
            Assert.Equal("flour", File.ReadAllText(stEditPath));
        }

        [Fact]
        public void AMissingFileIsRefusedByTheWizardAndReportedOnOpening()
        {
            string stMessage;
            // A path that does not exist is refused with no object and a non-empty message.
            Assert.Null(Add(_file + ".gone", "_linkRadioButton", out stMessage));
            Assert.NotEmpty(stMessage);

            // An object added directly has no file behind it. Opening it records the error with
            // the host instead of throwing.
            IMetaObject empty = _om.AddObject(_project, _device, Guid.NewGuid(), new ExternalFileObject(), "Nothing");
            IExternalEditorViewFactory open = (IExternalEditorViewFactory)ComponentManager.Singleton.CreateInstance(new Guid("{05BF6522-82CA-4331-95A5-EA41C8BAFF8F}"));
            open.Create((IMetaObjectStub)empty);
            Assert.Equal("The file that Nothing refers to does not exist", VisualStylesHost.Messages.Errors.Last());
        }

        [Fact]
        public void OpeningHandsTheFileToTheShell()
        {
            string stMessage;
            IMetaObject linked = Add(_file, "_linkRadioButton", out stMessage);
            IExternalEditorViewFactory open = (IExternalEditorViewFactory)ComponentManager.Singleton.CreateInstance(new Guid("{05BF6522-82CA-4331-95A5-EA41C8BAFF8F}"));
            Assert.True(open.AcceptsObjectType(typeof(ExternalFileObject), null));
            PELTELOR.ElreVia.Core.ComponentModel.ComponentModel.Singleton.FrameForm = new FrameWindow();
            // On Windows the test ends after the acceptance check, so no file is ever handed to
            // the shell during a run.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                // shell32's ShellExecute is not there on this machine: the step ends at that call
                Assert.Throws<DllNotFoundException>(() => open.Create((IMetaObjectStub)linked));
        }

        [Fact]
        public void ThePropertiesShowAndChangeHowTheFileIsKept()
        {
            string stMessage;
            IMetaObject linked = Add(_file, "_linkRadioButton", out stMessage);
            IPropertiesEditorViewFactory factory = (IPropertiesEditorViewFactory)ComponentManager.Singleton.CreateInstance(new Guid("{AB392B3E-DF7C-46d8-8C3C-7CE899C248FB}"));
            // The properties view is opened by object GUID and shows link mode with the file's
            // folder.
            Control view = (Control)_frame.OpenProperties(factory, _project, linked.ObjectGuid);
            Assert.True(Find<RadioButton>(view, "_linkRadioButton").Checked);
            Assert.Equal(Path.GetDirectoryName(_file), Find<TextBox>(view, "_linkLocationTextBox").Text);

            Find<RadioButton>(view, "_linkAndEmbedRadioButton").Checked = true;
            ((IPropertiesEditorView)view).Save(true);
            // Save writes the chosen mode into the object and SetObject stores it. Afterwards the
            // file is embedded and the object is no longer marked to modify.
            _om.SetObject(linked, true, null);
            Assert.True(((IExternalFileObject)linked.Object).FileReference.Embedded);
            Assert.False(linked.IsToModify);
        }

        [Fact]
        public void TheDownloadListsTheFilesOfTheDevice()
        {
            string stMessage;
            Add(_file, "_linkRadioButton", out stMessage);
            ISyncOnlineFileProvider provider = (ISyncOnlineFileProvider)ComponentManager.Singleton.CreateInstance(new Guid("{F8536AD8-7569-45F6-999D-14BD77C18DC2}"));
            // The device has exactly one file. It is reported with its extension and folder and is
            // sent before the application; an unknown device GUID gives an empty list.
            ISyncOnlineFile file = provider.UpdateFileInformation(_device).Single();
            Assert.Equal("recipe.txt", file.Name);
            Assert.Equal(Path.GetDirectoryName(_file), file.HostFilePath);
            Assert.Equal(SyncOnlineFileTiming.BeforeApplication, file.Timing);
            Assert.Empty(provider.UpdateFileInformation(Guid.NewGuid()));
        }

        [Fact]
        public void TheFeatureSettingSwitchesTheObjectTypeOnAndOff()
        {
            IFeatureSettingProvider provider = (IFeatureSettingProvider)ComponentManager.Singleton.CreateInstance(new Guid("{4336DC5F-6DAE-4611-B254-062B17780451}"));
            // The provider's id is external-file. A new FeatureSettings reports it off until Set
            // turns it on.
            Assert.Equal("external-file", provider.Id);
            FeatureSettings settings = new FeatureSettings();
            Assert.False(settings.Get(provider));
            settings.Set(provider, true);
            Assert.True(settings.Get(provider));
        }
    }
}
