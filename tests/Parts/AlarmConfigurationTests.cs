/*
 * Each test builds a new project holding a text list in English and German, an alarm class
 * "Warning" with one "Log" notification action, a class template, and an alarm group with two
 * digital alarms. The test then opens the matching editor through the frame and drives it: it
 * checks the notification actions, clipboard copies, CSV export and import, undo and redo, and the
 * registered attribute provider. Editors and factories are found through ComponentManager, either
 * by type GUID or by the object type they accept. xUnit creates a new instance for each test, so
 * the constructor and Dispose set up and tear down the shared platform and visual styles host
 * around every test.
 */
using System;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.AlarmConfigurationEditors;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmClass;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands;
using PELTELOR.ElreVia.AlarmConfigurationEditors.AlarmGroup.Commands.Messages;
using PELTELOR.ElreVia.AlarmConfigurationObjects;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.TextList;
using Xunit;

namespace Tests.Parts
{
    /// <summary>
    /// xUnit runs test classes in the same named collection one after another, never in parallel,
    /// so they cannot run into each other's use of the visual styles host.
    /// </summary>
    [Collection("VisualStyles")]
    public class AlarmConfigurationTests : IDisposable
    {
        /// <summary>
        /// Runs after each test. It closes everything the platform opened before stopping the host
        /// that the constructor started.
        /// </summary>
        public void Dispose()
        {
            CorePlatform.CloseAll();
            VisualStylesHost.Stop();
        }

        /// <summary>
        /// This counter is static and each instance takes the next value, so every test gets a
        /// different project handle (500, 501, ...), even though the platform is shared.
        /// </summary>
        private static int s_nextHandle = 500;
        private readonly ObjectManager _om = new ObjectManager();
        private readonly Frame _frame = (Frame)SystemInstances.Engine.Frame;
        /// <summary>
        /// Field initializers run before the constructor body, so the handle is already set when
        /// the project is registered below.
        /// </summary>
        private readonly int _project = s_nextHandle++;
        private readonly IMetaObject _class;
        private readonly IMetaObject _template;
        private readonly IMetaObject _group;

        public AlarmConfigurationTests()
        {
            VisualStylesHost.Start();
            // Registering the assembly that holds Strings makes its factories and providers
            // visible to the GUID lookups and to GroupFactory.
            ComponentManager.Singleton.RegisterAssembly(typeof(Strings).Assembly);
            ((ProjectManager)SystemInstances.Engine.Projects).Add(new PELTELOR.ElreVia.Core.Project.Project(_project, "Alarms"), true);
            TextListObject texts = new TextListObject();
            texts.AddLanguage("en");
            texts.AddLanguage("de");
            _om.AddObject(_project, Guid.Empty, Guid.NewGuid(), texts, "AlarmTexts");
            // The single "Log" action is what the clipboard test later expects to see twice, and
            // "Warning" is the class name the CSV export writes.
            _class = _om.AddObject(_project, Guid.Empty, Guid.NewGuid(), new AlarmClassObject { NotificationActions = new IAlarmNotificationAction[] { new AlarmNotificationAction("Log") } }, "Warning");
            _template = _om.AddObject(_project, Guid.Empty, Guid.NewGuid(), new AlarmClassTemplateObject(), "WarningTemplate");
            // "bMute" is the starting value that the undo test expects back after undoing.
            AlarmGroupObject group = new AlarmGroupObject { Deactivation = "bMute" };
            _group = _om.AddObject(_project, Guid.Empty, Guid.NewGuid(), group, "Group");
            group.SetTextList(texts);
            // Builds alarms "0" and "1", observing bIn0 and bIn1, each with class Warning and
            // minimum pending time T#1s.
            for (int i = 0; i < 2; i++)
            {
                ObservationTypeObject digital = (ObservationTypeObject)new ObservationTypeObject(ObservationType.Digital);
                digital.FillFromCsv(new[] { "bIn" + i }, 0, 0);
                Alarm alarm = new Alarm { ID = i.ToString(), ObservationType = digital, MinPendingTime = "T#1s" };
                alarm.SetAlarmClass((IAlarmClassObject)_class.Object);
                group.AddAlarm(alarm);
                // Each alarm gets a text row with the same ID, so GetTextFromID("1") and the
                // exported text columns match the alarm. Index 1 of LanguageTexts holds the German
                // text.
                texts.AddEmptyRow();
                ITextListRow row = texts.GetTextListRowAt(i);
                row.ID = alarm.ID;
                row.Default = "Input " + i;
                row.LanguageTexts[1] = "Eingang " + i;
            }
        }

        /// <summary>The editor view factory the frame opens the alarm group in: the registered one that accepts its type.</summary>
        private static IModelessEditorViewFactory GroupFactory() => ComponentManager.Singleton.GetTypeGuids()
            .Where(g => typeof(IModelessEditorViewFactory).IsAssignableFrom(ComponentManager.Singleton.GetType(g)))
            .Select(g => (IModelessEditorViewFactory)ComponentManager.Singleton.CreateInstance(g))
            .Single(f => f.AcceptsObjectType(typeof(AlarmGroupObject), new Type[0]));

        /// <summary>
        /// The casts only succeed if the frame opens the group in an AlarmGroupObjectEditorView.
        /// The controller it returns is what the CSV and undo tests drive.
        /// </summary>
        private AlarmGroupObjectEditorController OpenGroup()
        {
            return (AlarmGroupObjectEditorController)((AlarmGroupObjectEditorView)_frame.OpenEditor(GroupFactory(), _project, _group.ObjectGuid)).GetController();
        }

        /// <summary>
        /// Creates a new MessageStorage on each call and returns only the texts of one category.
        /// The import test relies on it seeing what ImportAlarmsCommand reported.
        /// </summary>
        private static string[] MessagesOf(IMessageCategory category) => new MessageStorage().GetMessages(category).Select(m => m.Text).ToArray();

        [Fact]
        public void TheClassEditorsOpenForTheirObjectsAndChangeTheNotificationActions()
        {
            IModelessEditorViewFactory classFactory = (IModelessEditorViewFactory)ComponentManager.Singleton.CreateInstance(new Guid("{A6E13154-5D75-4260-B649-C6CA0E67203D}"));
            IModelessEditorViewFactory templateFactory = (IModelessEditorViewFactory)ComponentManager.Singleton.CreateInstance(new Guid("{DF8BA1F9-8D8B-4BCB-B433-8A1BA59728EF}"));
            // The class factory must accept class objects but reject templates, so a template can
            // only open through its own factory.
            Assert.True(classFactory.AcceptsObjectType(typeof(AlarmClassObject), null));
            Assert.False(classFactory.AcceptsObjectType(typeof(AlarmClassTemplateObject), null));
            Assert.True(templateFactory.AcceptsObjectType(typeof(AlarmClassTemplateObject), null));
            Assert.IsType<AlarmClassTemplateObjectEditorView>(_frame.OpenEditor(templateFactory, _project, _template.ObjectGuid));

            AbstractAlarmClassObjectEditorView view = (AbstractAlarmClassObjectEditorView)_frame.OpenEditor(classFactory, _project, _class.ObjectGuid);
            // Ticking the first transition of the selected action must be written straight into
            // the class object as NormalToActive.
            view.SetTransitionSelected(0, true);
            Assert.Equal(AlarmStateTransition.NormalToActive, ((IAlarmClassObject)_class.Object).NotificationActions[0].StateTransitions);
        }

        [Fact]
        public void CopiedNotificationActionsArePastedAsCopies()
        {
            AbstractAlarmClassObjectEditorView view = (AbstractAlarmClassObjectEditorView)_frame.OpenEditor(new AlarmClassObjectViewFactoryAccess().Factory, _project, _class.ObjectGuid);
            // A clone of the copied data is pasted, and the format string identifies the clipboard
            // content as notification actions.
            AlarmNotificationActionClipboardData copied = (AlarmNotificationActionClipboardData)view.CopySelectedActions().Clone();
            Assert.Equal("AlarmNotificationActions", copied.Format);
            view.PasteActions(copied);
            IAlarmNotificationAction[] actions = ((IAlarmClassObject)_class.Object).NotificationActions;
            // After pasting, there are two "Log" actions that are different instances, so the
            // paste must create copies rather than reuse the copied object.
            Assert.Equal(new[] { "Log", "Log" }, actions.Select(a => a.ToString()));
            Assert.NotSame(actions[0], actions[1]);
        }

        /// <summary>
        /// Only wraps the lookup of the class editor factory by its type GUID.
        /// </summary>
        private class AlarmClassObjectViewFactoryAccess
        {
            public IModelessEditorViewFactory Factory => (IModelessEditorViewFactory)ComponentManager.Singleton.CreateInstance(new Guid("{A6E13154-5D75-4260-B649-C6CA0E67203D}"));
        }

        [Fact]
        public void AlarmsAreExportedToCsvAndImportedBack()
        {
            AlarmGroupObjectEditorController controller = OpenGroup();
            string stFile = Path.Combine(VisualStylesHost.NewFolder(), "alarms.csv");
            Assert.True(new ExportAlarmsCommand().Export(controller.AlarmGroupObjectToRead, stFile));
            // The file is read back as UTF-16 (Encoding.Unicode), the encoding the export is
            // expected to use.
            string[] lines = File.ReadAllLines(stFile, System.Text.Encoding.Unicode);
            Assert.Equal("#Version: 1.0.0.0", lines[0]);
            Assert.StartsWith("ID\tObservationType\tDetails1", lines[1]);
            Assert.StartsWith("1\tDigital\tbIn1\t\t\t\t\t\t\tWarning\tInput 1\t\tEingang 1\tT#1s", lines[3]);

            // Changing the default text in the file lets the asserts show that the import takes
            // its texts from the file.
            File.WriteAllLines(stFile, lines.Select(l => l.Replace("Input 1", "Changed 1")), System.Text.Encoding.Unicode);
            IAlarm[] alarms;
            ITextListObject texts;
            // The controller's alarm classes are passed so that the class name in the file can be
            // resolved. Import hands back the alarms and a text list as out values.
            Assert.True(new ImportAlarmsCommand().Import(stFile, controller.AlarmClasses, out alarms, out texts));
            StringWriter dump = new StringWriter();
            // The imported text list reaches the controller as its Dump text, not as an object.
            texts.Dump(dump);
            controller.ImportAlarms(alarms, dump.ToString());

            // After the import, the group still holds exactly the IDs 0 and 1. They are sorted
            // first because their order is not fixed.
            Assert.Equal(new[] { "0", "1" }, controller.AlarmGroupObjectToRead.Alarms.Select(a => a.ID).OrderBy(i => i));
            Assert.Equal("Changed 1", controller.AlarmGroupObjectToRead.TextList.GetTextFromID("1", ""));
            Assert.Equal("Warning", ((IObject)controller.AlarmGroupObjectToRead.Alarms[0].GetAlarmClass(_project)).MetaObject.Name);
        }

        [Fact]
        public void AThirdLatchVariableIsImportedIntoTheThirdSlot()
        {
            AlarmGroupObjectEditorController controller = OpenGroup();
            // Each alarm gets one more latch variable, and slot 3 is set to "bLatch" plus its ID.
            // Since the count becomes 3 after one add, each alarm starts with two latch variables.
            foreach (IAlarm alarm in controller.AlarmGroupObjectToRead.Alarms)
            {
                ((IAlarm3)alarm).AddLatchVariable();
                ((IAlarm3)alarm).SetLatchVariable(3, "bLatch" + alarm.ID);
            }
            string stFile = Path.Combine(VisualStylesHost.NewFolder(), "latches.csv");
            Assert.True(new ExportAlarmsCommand().Export(controller.AlarmGroupObjectToRead, stFile));

            IAlarm[] alarms;
            ITextListObject texts;
            Assert.True(new ImportAlarmsCommand().Import(stFile, controller.AlarmClasses, out alarms, out texts));
            // Alarm "1" must come back with three latch variables, and its third slot must hold
            // "bLatch1".
            IAlarm3 imported = (IAlarm3)alarms.Single(a => a.ID == "1");

            Assert.Equal(3, imported.CountLatchVariables);
            Assert.Equal("bLatch1", imported.GetLatchVariable(3));
        }

        [Fact]
        public void AMalformedCsvIsReportedAndNotImported()
        {
            string stFile = Path.Combine(VisualStylesHost.NewFolder(), "bad.csv");
            // The header has an unknown Colour column and no ObservationType column, so the import
            // must fail on its columns.
            File.WriteAllLines(stFile, new[] { "ID\tColour\tClass", "0\tred\tWarning" }, System.Text.Encoding.Unicode);
            IAlarm[] alarms;
            ITextListObject texts;
            // The return value is ignored. The result is judged only by the empty alarm array and
            // the reported messages.
            new ImportAlarmsCommand().Import(stFile, new IAlarmClassObject[] { (IAlarmClassObject)_class.Object }, out alarms, out texts);

            Assert.Empty(alarms);
            Assert.Contains(MessagesOf(ImportMessageCategory.Singleton), m => m.StartsWith("Unknown column Colour"));
            Assert.Contains(MessagesOf(ImportMessageCategory.Singleton), m => m.StartsWith("Required column ObservationType missing"));
        }

        [Fact]
        public void AlarmGroupEditsAreUndoneAndRedone()
        {
            AlarmGroupObjectEditorController controller = OpenGroup();
            // Two edits are made: the deactivation variable changes, then row 0 is selected and
            // its alarm deleted, which leaves only alarm "1".
            controller.ChangeDeactivation("bMaintenance");
            controller.SelectedAlarmsChanged(new[] { 0 });
            controller.DeleteSelectedAlarms();
            Assert.Equal(new[] { "1" }, controller.AlarmGroupObjectToRead.Alarms.Select(a => a.ID));

            // Undo goes back in reverse order. The first undo restores the deleted alarm, and the
            // second restores "bMute", so both rows are back.
            controller.UndoManager.Undo();
            controller.UndoManager.Undo();
            Assert.Equal("bMute", controller.AlarmGroupObjectToRead.Deactivation);
            Assert.Equal(2, controller.AlarmTreeTableModel.RowCount);
            // A single redo reapplies only the first edit, the deactivation change.
            controller.UndoManager.Redo();
            Assert.Equal("bMaintenance", controller.AlarmGroupObjectToRead.Deactivation);
        }

        [Fact]
        public void TheFrameOpensTheGroupInItsEditorWhoseContextMenuOffersCsvExportAndImport()
        {
            Assert.IsType<AlarmGroupObjectEditorView>(_frame.OpenEditor(GroupFactory(), _project, _group.ObjectGuid));
            Assert.True(new ExportAlarmsCommand().IsVisible(true));
            Assert.True(new ImportAlarmsCommand().IsVisible(true));
        }

        [Fact]
        public void TheAttributeProviderOffersTheAlarmManagerAttributes()
        {
            // The provider, found by its type GUID, must offer exactly these three attributes in
            // this order.
            IAttributeProvider provider = (IAttributeProvider)ComponentManager.Singleton.CreateInstance(new Guid("{FFB2FD22-7608-498C-87BB-092DBF42D616}"));
            Assert.Equal(new[] { "AlarmManagerAdditionalData", "AlarmManagerMandatoryParameter", "analysis" }, provider.ProvidedAttributes.Select(a => a.Name));
        }
    }
}
