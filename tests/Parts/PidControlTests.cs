/*
 * Tests the PID control component. It covers the step-response tuning calculations, reading and
 * saving the controller's .pidlog files, the PID object's creation and generated code, its
 * libraries and tasks, the trend chart's file loading, and its editor, log view and tuning dialog
 * driven through the frame while logged in. StepResponse gives the tuning tests and the tuning
 * dialog test the same plant, so the dialog's result can be checked against a Tuning computed
 * directly. WriteLog builds .pidlog files byte by byte for the log helper, which is reached by
 * reflection through its type name. CreateProject and AddPid build a project with a library
 * manager and add PIDs through the registered object factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms.DataVisualization.Charting;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.TaskConfig;
using _3S.ElreVia.VarDeclObject;
using CodeObject;
using Veltebex.PIDControl;
using Veltebex.PIDControl.Logs;
using Xunit;

namespace Tests.Parts
{
    public class PidControlTests : IDisposable
    {
        /// <summary>
        /// Runs after each test, so every test starts without the projects of the one before.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// One sample a second: PV 10 up to sample 32, then a ramp PV = i - 22 up to sample 99.
        /// The MV step of 10 follows sample 30. By hand: Gs = (mean of the last 30 PVs - 10) / 10
        /// = 52.5 / 10 = 5.25; PV first passes 10 at sample 33, so Tde = t34 - t30 = 4 s; the
        /// 63.2 % level is 10 + 0.632 * 52.5 = 43.18.
        /// </summary>
        private static List<SamplePoint> StepResponse()
        {
            var points = new List<SamplePoint>();
            for (int i = 0; i < 100; i++)
                points.Add(new SamplePoint(i, i <= 32 ? 10 : i - 22));
            return points;
        }

        [Fact]
        public void PurestatTuningGivesProcessAndPidParameters()
        {
            // Starts from sample 0, with the step at sample 30 and a step of 10, as in
            // StepResponse's summary; the last argument is passed as given.
            var tuning = new Tuning(StepResponse(), 0, 30, 10, 3);

            tuning.ControllerParameters(1, 1000, TuningMethod.PURESTAT);

            // PV first passes 43.18 at sample 66, so Tc = t67 - t34 = 33 s;
            // Gp = 33 / (5.25 * (1 + 4 + 0.5)) = 8/7, Ti = Tc, Td = (4 + 0.5) / 2.
            Assert.Equal(5.25, tuning.GetGs, 9);
            Assert.Equal(4, tuning.GetTde, 9);
            Assert.Equal(33, tuning.GetTc, 9);
            // 5.25 * 5.5 = 28.875, and 33 / 28.875 = 8 / 7, about 1.142857; the values are
            // compared to nine decimals.
            Assert.Equal(8.0 / 7.0, tuning.GetGp, 9);
            Assert.Equal(33, tuning.GetTi, 9);
            Assert.Equal(2.25, tuning.GetTd, 9);
        }

        [Fact]
        public void PolystatTuningTakesTheTimeConstantFromTheFittedCurve()
        {
            var tuning = new Tuning(StepResponse(), 0, 30, 10, 3);

            // A first-order fit from sample 34 on is the ramp itself; it first passes 43.18 at
            // sample 66 (local index 32), so Tc = t66 - t34 = 32 s and Gp = 32 / 28.875.
            tuning.ControllerParameters(1, 1000, TuningMethod.POLYSTAT, 1);

            // Compared to six decimals only, since the time constant comes from the fitted curve.
            Assert.Equal(32, tuning.GetTc, 6);
            Assert.Equal(32 / 28.875, tuning.GetGp, 6);
        }

        /// <summary>
        /// The helper is found by name in the assembly that holds ChartSamplePacket, and its static
        /// methods are called through reflection.
        /// </summary>
        private static Type LogFileHelper => typeof(ChartSamplePacket).Assembly.GetType("Veltebex.PIDControl.Classes.Helper.LogFileHelper");

        private static string LogPath(string pidId)
        {
            // The folder comes from the helper's own MyDocumentsPath, so the tests write where
            // ReadLogFile and SaveLogFile look; the path is joined with a backslash.
            string folder = (string)LogFileHelper.GetMethod("MyDocumentsPath").Invoke(null, null);
            return folder + "\\" + pidId + ".pidlog";
        }

        /// <summary>A .pidlog as the controller writes it: 56-byte header, then 16-byte records (dt, pad, SP, PV, MV).</summary>
        private static void WriteLog(string path, DateTime first, DateTime end, uint next, params (ushort dt, float sp, float pv, float mv)[] records)
        {
            // The header is 16 zero bytes, then the end and first times as nine ushorts each (36
            // bytes), then the uint next offset: 16 + 36 + 4 = 56. Each record is a ushort time
            // step, a ushort zero and SP, PV and MV as floats: 2 + 2 + 12 = 16 bytes.
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new byte[16]);
                // The end time is written before the first time.
                foreach (DateTime d in new[] { end, first })
                {
                    foreach (int v in new[] { d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, d.Millisecond, 0, d.DayOfYear })
                        w.Write((ushort)v);
                }
                // next is a byte offset into the file: 56 + n * 16 points just past record n, or
                // at the oldest record once the file is full.
                w.Write(next);
                foreach (var r in records)
                {
                    w.Write(r.dt);
                    w.Write((ushort)0);
                    w.Write(r.sp);
                    w.Write(r.pv);
                    w.Write(r.mv);
                }
            }
        }

        /// <summary>
        /// maxSize is the size a full log reaches. A file of that size is read as a ring starting
        /// at next, as the full-log test shows, and a log with no record gives null.
        /// </summary>
        private static List<ChartSamplePacket> ReadLog(string pidId, uint maxSize)
        {
            return (List<ChartSamplePacket>)LogFileHelper.GetMethod("ReadLogFile").Invoke(null, new object[] { pidId, maxSize });
        }

        [Fact]
        public void PidLogFileIsReadIntoChartSamples()
        {
            string id = "pidlogtest-" + Guid.NewGuid().ToString("N");
            var at = new DateTime(2024, 3, 1, 10, 0, 0);
            // Three records end at byte 56 + 48 = 104, so next points past the last record, and at
            // a maxSize of 4096 the file is not full.
            WriteLog(LogPath(id), at, at.AddSeconds(1), 56 + 3 * 16, (0, 50, 40, 10), (100, 50, 41, 11), (200, 50, 42, 12));

            List<ChartSamplePacket> samples = ReadLog(id, 4096);

            // Ms adds up the time steps: 0, then 0 + 100, then 100 + 200.
            Assert.Equal(new ulong[] { 0, 100, 300 }, samples.ConvertAll(s => s.Ms));
            Assert.Equal(new double[] { 40, 41, 42 }, samples.ConvertAll(s => s.Pv));
            Assert.Equal(new double[] { 10, 11, 12 }, samples.ConvertAll(s => s.Mv));
            Assert.All(samples, s => Assert.Equal(50, s.Sp));
            // Reading the log also deletes its file, so this test needs no cleanup.
            Assert.False(File.Exists(LogPath(id)));
        }

        [Fact]
        public void FullPidLogIsReadInRingOrderWithTimesFromTheHeader()
        {
            string id = "pidlogtest-" + Guid.NewGuid().ToString("N");
            var at = new DateTime(2024, 3, 1, 10, 0, 0);
            // The file is full and Next points at the second record, the oldest one.
            WriteLog(LogPath(id), at, at.AddSeconds(1), 56 + 16, (100, 1, 3, 0), (5, 1, 1, 0), (100, 1, 2, 0));

            // maxSize equals the file's 104 bytes, so the log counts as full, and reading from
            // next = 72 gives the records in the order PV 1, 2, 3.
            List<ChartSamplePacket> samples = ReadLog(id, 56 + 3 * 16);

            // 1000 ms between the header's dates, less the 200 ms the later records span.
            Assert.Equal(new double[] { 1, 2, 3 }, samples.ConvertAll(s => s.Pv));
            // The oldest record's own step of 5 plays no part; its time is the first one, 800.
            Assert.Equal(new ulong[] { 800, 900, 1000 }, samples.ConvertAll(s => s.Ms));
        }

        [Fact]
        public void PidLogIsSavedAsAUserFile()
        {
            string id = "pidlogtest-" + Guid.NewGuid().ToString("N");
            string csv = Path.Combine(Path.GetTempPath(), id + ".csv");
            var at = new DateTime(2024, 3, 1, 10, 0, 0);
            WriteLog(LogPath(id), at, at.AddSeconds(1), 56 + 2 * 16, (0, 50, 40, 10), (250, 50, 41, 11));

            // SaveLogFile reads the same log and writes it as text to the csv path. The 100u is
            // passed through as given, and the PID name appears in the first line.
            LogFileHelper.GetMethod("SaveLogFile").Invoke(null, new object[] { csv, id, 100u, "PID_1" });

            string[] lines = File.ReadAllLines(csv);
            File.Delete(csv);
            Assert.Equal("[#@#PID#@#]-PID_1 Log File", lines[0]);
            // Four lines for two records: the second line is not checked, and each record line
            // starts with its index and its time in ms, so the second record gives 1;250.
            Assert.Equal(4, lines.Length);
            Assert.StartsWith("1;250;", lines[3]);
            // Saving deletes the .pidlog, as reading does.
            Assert.False(File.Exists(LogPath(id)));
        }

        [Fact]
        public void PidLogWhoseRecordsOutlastTheHeaderSpanStartsAtZero()
        {
            string id = "pidlogtest-" + Guid.NewGuid().ToString("N");
            var at = new DateTime(2024, 3, 1, 10, 0, 0);
            // The controller's clock drifted: the later records span 300 ms, the header only 100 ms.
            WriteLog(LogPath(id), at, at.AddMilliseconds(100), 56 + 3 * 16, (5, 50, 40, 10), (100, 50, 41, 11), (200, 50, 42, 12));

            List<ChartSamplePacket> samples = ReadLog(id, 4096);

            // When the records span more than the header's dates, times are not counted back from
            // the end: they start at 0 and add up the later steps (0, 100, 300). The first step of
            // 5 is again unused.
            Assert.Equal(new ulong[] { 0, 100, 300 }, samples.ConvertAll(s => s.Ms));
        }

        [Fact]
        public void PidLogWhoseRecordsOutlastTheHeaderSpanIsSaved()
        {
            string id = "pidlogtest-" + Guid.NewGuid().ToString("N");
            string csv = Path.Combine(Path.GetTempPath(), id + ".csv");
            var at = new DateTime(2024, 3, 1, 10, 0, 0);
            WriteLog(LogPath(id), at, at.AddMilliseconds(100), 56 + 2 * 16, (5, 50, 40, 10), (250, 50, 41, 11));

            LogFileHelper.GetMethod("SaveLogFile").Invoke(null, new object[] { csv, id, 100u, "PID_1" });

            string[] lines = File.ReadAllLines(csv);
            File.Delete(csv);
            // The same drift through the save: the first record is written at time 0 and the
            // second at 250.
            Assert.StartsWith("0;0;", lines[2]);
            Assert.StartsWith("1;250;", lines[3]);
        }

        [Fact]
        public void PidLogShorterThanOneRecordIsNotRead()
        {
            string id = "pidlogtest-" + Guid.NewGuid().ToString("N");
            // The file holds only the 56-byte header and no record.
            WriteLog(LogPath(id), DateTime.Today, DateTime.Today, 56);
            try
            {
                Assert.Null(ReadLog(id, 4096));
            }
            finally
            {
                // The file is removed in finally, whatever ReadLog did with it.
                File.Delete(LogPath(id));
            }
        }

        /// <summary>
        /// The component id under which the PID object factory is registered; AddPid creates the
        /// factory from it.
        /// </summary>
        private static readonly Guid PidFactoryGuid = new Guid("65080a04-205e-4174-ac7b-aa218b8762ce");

        /// <summary>A PID object added below the project's application as the frame's add-object does it.</summary>
        private static TestProject CreateProject()
        {
            // A library manager is added below the application before any PID; the library tests
            // read this one after AddPid.
            TestProject project = CorePlatform.CreateProject();
            CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), new LibManObject(), "Library Manager", -1);
            return project;
        }

        private static PIDControlObject AddPid(TestProject project, string name)
        {
            // Follows the order of a frame add: the factory makes the object, the object manager
            // stores it under the application, then ObjectCreated gets the new object's guid.
            // After this the tests find the PidRetainGVL list and the PID's libraries in the
            // project.
            var factory = ComponentManager.Singleton.CreateInstance<IObjectFactory>(PidFactoryGuid);
            IObject pid = factory.Create();
            Guid guid = CorePlatform.ObjectMgr.AddObject(project.Handle, project.ActiveApplication, Guid.NewGuid(), pid, name, -1);
            factory.ObjectCreated(project.Handle, guid);
            return (PIDControlObject)pid;
        }

        private static IMetaObjectStub RetainList(TestProject project)
        {
            // A linear search by name over all objects; it returns null when no PidRetainGVL
            // exists.
            foreach (Guid guid in CorePlatform.ObjectMgr.GetAllObjects(project.Handle))
            {
                IMetaObjectStub stub = project.Stub(guid);
                if (stub.Name == "PidRetainGVL")
                    return stub;
            }
            return null;
        }

        [Fact]
        public void PidObjectAddedFromItsFactoryGeneratesItsCode()
        {
            TestProject project = CreateProject();
            PIDControlObject pid = AddPid(project, "PID_1");

            string model = pid.GetLanguageModel();

            // The first PID of a project gets index 1, which its generated code uses as the array
            // index: SP[1] and the one-element MaxMV array holding 30000.
            Assert.Equal(1, pid.PidIndex);
            Assert.Contains("application-id=\"" + project.ActiveApplication + "\"", model);
            Assert.Contains("name=\"PID_1\"", model);
            Assert.Contains("PROGRAM PID_1", model);
            Assert.Contains("SP := SP[1];", model);
            Assert.Contains("SAMPLE_TIME := 0.1", model);
            var gvl = (IGVLObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, RetainList(project).ObjectGuid).Object;
            Assert.Contains("PIDControl_MaxMV : ARRAY[1..1] OF REAL := [30000];", ((ITextVarDeclObject)gvl.Interface).TextDocument.Text);
        }

        [Fact]
        public void PidObjectTakesAnIdentifierAsItsName()
        {
            TestProject project = CreateProject();
            PIDControlObject pid = AddPid(project, "PID_1");

            // An underscored identifier passes; a name with a space is refused.
            Assert.True(pid.CheckName("PID_2"));
            Assert.False(pid.CheckName("PID 2"));
        }

        [Fact]
        public void GuardCancelsEditsOfTheGeneratedVariableList()
        {
            TestProject project = CreateProject();
            AddPid(project, "PID_1");
            // The guard is created from its registered component id. Each check gets its own event
            // args, and only the one on the generated retain list comes back with an
            // ApplicationException; the POU's stays null.
            var guard = ComponentManager.Singleton.CreateInstance<IGeneratedObjectProtector>(new Guid("87AD83B6-EFDF-4AD0-ABFE-A86CDC68402E"));

            var onList = new MetaObjectCancelEventArgs(project.Handle, RetainList(project).ObjectGuid);
            var onPou = new MetaObjectCancelEventArgs(project.Handle, project.Pou);
            guard.CheckPermissionToModify(null, onList);
            guard.CheckPermissionToModify(null, onPou);

            Assert.IsType<ApplicationException>(onList.Exception);
            Assert.Null(onPou.Exception);
        }

        [Fact]
        public void AddingAPidObjectIncludesItsLibraries()
        {
            TestProject project = CreateProject();
            var libMan = (LibManObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, Finder.GetLibManFrom(project.Stub(project.ActiveApplication)).ObjectGuid).Object;

            AddPid(project, "PID_1");

            // The comparison is ordered, so a change in the order the seven libraries are included
            // fails the test.
            Assert.Equal(new[] { "NextoPID", "SysTime", "CAA Types", "CAA ResMan", "CAA MemBlockMan", "CAA Callback", "CAA File" },
                Array.ConvertAll(libMan.GetAllLibraries(false), item => ((IPlaceholderLibManItem)item).PlaceholderName));
        }

        /// <summary>The libraries whose namespace is their placeholder's name stay once through a second PID and the frame's build.</summary>
        [Fact]
        public void ASecondPidAndABuildAddNoLibraryTwice()
        {
            TestProject project = CreateProject();
            var libMan = (LibManObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, Finder.GetLibManFrom(project.Stub(project.ActiveApplication)).ObjectGuid).Object;
            AddPid(project, "PID_1");
            AddPid(project, "PID_2");

            // The build runs as the frame's build command in batch form, with no arguments.
            CorePlatform.Get<_3S.ElreVia.Core.IEngine>().CommandManager.GetCommand(BuildCommand.Guid).ExecuteBatch(new string[0]);

            // Single with a predicate fails on zero matches or two, so each namespace must be
            // there exactly once after two PIDs and the build.
            Assert.Single(libMan.GetAllLibraries(false), item => item.Namespace == "NextoPID");
            Assert.Single(libMan.GetAllLibraries(false), item => item.Namespace == "SysTime");
        }

        private static ITaskObject[] PidTasks(TestProject project)
        {
            // The tasks found by project handle are copied into an array, so the tests can count
            // them and take Single.
            return new List<ITaskObject>(PIDControlTaskMgr.FindAllPidTasks(project.Handle)).ToArray();
        }

        [Fact]
        public void CompileGivesThePidItsTask()
        {
            TestProject project = CreateProject();
            AddPid(project, "PID_1");

            ((LanguageModelManager)CorePlatform.Get<ILanguageModelManager>()).Compile(project.ActiveApplication);

            // After a compile the one PID has one cyclic task that calls only PID_1.
            ITaskObject task = Assert.Single(PidTasks(project));
            Assert.Equal("PID_1", Assert.Single(task.POUs).Name);
            Assert.Equal(KindOfTask.Cyclic, task.KindOf);
        }

        [Fact]
        public void EmptyPidTaskWhileLoggedInIsReportedAtCompile()
        {
            TestProject project = CreateProject();
            AddPid(project, "PID_1");
            ((OnlineApplication)CorePlatform.Get<IOnlineManager>().GetApplication(project.ActiveApplication)).Login(false);
            // While logged in, a task with no POU is added under the task configuration (the
            // parent of the project's task); its name is one FindAllPidTasks counts, as the final
            // count of 2 shows.
            Guid taskConfig = CorePlatform.ObjectMgr.GetMetaObjectStub(project.Handle, project.Task).ParentObjectGuid;
            CorePlatform.ObjectMgr.AddObject(project.Handle, taskConfig, Guid.NewGuid(), new TaskObject(), "ATPid11efa6fa_Stale", -1);
            var storage = CorePlatform.Get<IMessageStorage>();

            ((LanguageModelManager)CorePlatform.Get<ILanguageModelManager>()).Compile(project.ActiveApplication);

            // Exactly one compile message of this message type: an error on the application. The
            // extra task is still there afterwards, next to the PID's own.
            var message = Assert.Single(System.Linq.Enumerable.OfType<CodeBase.Messages.Message>(storage.GetMessages(new CompileMessageCategory())));
            Assert.Equal(Severity.Error, message.Severity);
            Assert.Equal(project.ActiveApplication, message.ObjectGuid);
            Assert.Equal(2, PidTasks(project).Length);
        }

        [Fact]
        public void OpenPidLogTakesExactlyOneBatchArgument()
        {
            CorePlatform.Get<IObjectManager>();
            // The open-log command, created from its registered component id; the log view test
            // uses the same id.
            var command = ComponentManager.Singleton.CreateInstance<IStandardCommand>(new Guid("{11096100-3085-4b5e-8f67-7dbfa4d28c2c}"));

            // The batch name is online openpidlogview. Zero arguments and two arguments each throw
            // their own exception, so one argument is the accepted count.
            Assert.Equal(new[] { "online", "openpidlogview" }, command.BatchCommand);
            Assert.Throws<BatchTooFewArgumentsException>(() => command.ExecuteBatch(new string[0]));
            Assert.Throws<BatchTooManyArgumentsException>(() => command.ExecuteBatch(new[] { "a", "b" }));
        }

        private static Chart NewChart()
        {
            // One chart area and three series; the loaded PV lands in series 1 and the MV in
            // series 2.
            var chart = new Chart();
            chart.ChartAreas.Add(new ChartArea());
            for (int i = 0; i < 3; i++)
                chart.Series.Add(new Series());
            return chart;
        }

        [Fact]
        public void TrendChartLoadsSavedPoints()
        {
            Chart chart = NewChart();
            var control = new ChartControl(chart);
            control.InitializeChart(true, 50, 5);

            // A marker line, then one line per sample: index, time, SP, PV and MV, each followed
            // by a semicolon.
            bool loaded = control.NewLoadPoints(new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
                "[#@#PID#@#]-LOOP.CSV Chart File\n0;0;50;40;10;\n1;0.1;50;41;11;"))));

            Assert.True(loaded);
            // The two sample lines give a counter of 2.
            Assert.Equal(2, control.SampleCounter);
            Assert.Equal(new[] { 40.0, 41.0 }, new[] { chart.Series[1].Points[0].YValues[0], chart.Series[1].Points[1].YValues[0] });
            Assert.Equal(11.0, chart.Series[2].Points[1].YValues[0]);
        }

        [Fact]
        public void TrendChartRefusesAFileWithoutItsMarker()
        {
            var control = new ChartControl(NewChart());
            control.InitializeChart(true, 50, 5);

            // Without the marker line the text is refused and no sample is counted.
            Assert.False(control.NewLoadPoints(new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("0;0;50;40;10;")))));
            Assert.Equal(0, control.SampleCounter);
        }

        [Fact]
        public void TrendChartLoadsASavedFileWithoutSamples()
        {
            var control = new ChartControl(NewChart());
            control.InitializeChart(true, 50, 5);

            // The marker alone is accepted with no samples, yet FileOpened stays false.
            Assert.True(control.NewLoadPoints(new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("[#@#PID#@#]-LOOP.CSV Chart File\n")))));
            Assert.Equal(0, control.SampleCounter);
            Assert.False(control.FileOpened);
        }

        /// <summary>The PID's editor from its registered editor factory, as the frame opens it.</summary>
        private static PIDControlEditor OpenEditor(TestProject project, PIDControlObject pid)
        {
            // The editor comes from its registered view factory id. SetObject binds it to the PID
            // by project handle and object guid before Reload fills its control.
            var editor = (PIDControlEditor)ComponentManager.Singleton.CreateInstance<_3S.ElreVia.Core.Views.IModelessEditorViewFactory>(new Guid("97435d38-dea7-4be0-97c3-c4b312f8a7c8")).Create();
            editor.SetObject(project.Handle, pid.MetaObject.ObjectGuid);
            ((PIDControlEditorControl)editor.Control).Reload();
            return editor;
        }

        private static T Find<T>(System.Windows.Forms.Control parent, string name) where T : System.Windows.Forms.Control
        {
            // Takes the first match at any depth; with no match, the index throws.
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void ChartSettingsDialogStoresTheSettingsInThePid()
        {
            TestProject project = CreateProject();
            PIDControlObject pid = AddPid(project, "PID_1");
            PIDControlEditor editor = OpenEditor(project, pid);

            // The dialog is shown before its fields are set, and OK is clicked while it is open.
            // The values are then checked on a fresh read of the object, not on the editor.
            using (var dialog = new Veltebex.PIDControl.Screens.ChartConfig((PIDControlEditorControl)editor.Control))
            {
                dialog.Show();
                Find<System.Windows.Forms.NumericUpDown>(dialog, "pointsOnChartNum").Value = 80;
                Find<System.Windows.Forms.NumericUpDown>(dialog, "storedPointsNum").Value = 2000;
                Find<System.Windows.Forms.Button>(dialog, "okButton").PerformClick();
            }

            var saved = (PIDControlObject)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, pid.MetaObject.ObjectGuid).Object;
            Assert.Equal(80, saved.PointsOnChartArea);
            Assert.Equal(2000, saved.MaxStoredPoints);
        }

        /// <summary>Saving one PID's editor ends the suspended guard of its own object only: another open editor's PID stays editable.</summary>
        [Fact]
        public void SavingAPidEditorKeepsAnotherEditorsPidEditable()
        {
            TestProject project = CreateProject();
            PIDControlObject first = AddPid(project, "PID_1");
            PIDControlObject second = AddPid(project, "PID_2");
            PIDControlEditor firstEditor = OpenEditor(project, first);
            PIDControlEditor secondEditor = OpenEditor(project, second);
            // Both editors take their objects to modify before the second one is saved.
            firstEditor.GetObjectToModify();
            secondEditor.GetObjectToModify();

            secondEditor.Save(true);

            // The first PID must still be open to modify after the second one's save; saving the
            // first editor afterwards ends its edit.
            Assert.True(CorePlatform.ObjectMgr.GetObjectToModify(project.Handle, first.MetaObject.ObjectGuid).IsToModify);
            firstEditor.Save(true);
        }

        [Fact]
        public void OpenPidLogCommandOpensTheLogViewListingThePids()
        {
            TestProject project = CreateProject();
            AddPid(project, "PID_1");
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            // A frame is made only if the engine has none, so the views have a frame to open in.
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            var command = ComponentManager.Singleton.CreateInstance<IStandardCommand>(new Guid("{11096100-3085-4b5e-8f67-7dbfa4d28c2c}"));

            command.ExecuteBatch(new[] { "arguments" });

            // The log view is expected to be the frame's last view; DoEvents lets it fill its grid
            // before the first row is read.
            var view = Assert.IsType<PIDLogView>(engine.Frame.GetViews()[engine.Frame.GetViews().Length - 1]);
            System.Windows.Forms.Application.DoEvents();
            var grid = Find<System.Windows.Forms.DataGridView>(view.Control, "logPIDControllersDataGrid");
            Assert.Equal("PID_1", grid.Rows[0].Cells[0].Value);
            view.Control.FindForm().Close();
        }

        [Fact]
        public void ClosingAnotherViewKeepsThePidLogPolling()
        {
            TestProject project = CreateProject();
            PIDControlObject pid = AddPid(project, "PID_1");
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            var app = (OnlineApplication)CorePlatform.Get<IOnlineManager>().GetApplication(project.ActiveApplication);
            app.Login(false);
            // The log view is opened by its view id while logged in; then a PID editor is opened
            // and closed.
            var log = engine.Frame.OpenView(new Guid("40bde1fc-9304-40bb-9839-3e692efcbe24"), null);
            System.Windows.Forms.Application.DoEvents();

            engine.Frame.CloseView(engine.Frame.OpenEditorView(project.Stub(pid.MetaObject.ObjectGuid), new Guid("97435d38-dea7-4be0-97c3-c4b312f8a7c8"), null));

            // The private _logThread field is read after the editor closes and before logout and
            // before the log view closes; a value that is not null means the log view is still
            // polling.
            object poll = typeof(PIDLogViewControl).GetField("_logThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(log.Control);
            app.Logout();
            engine.Frame.CloseView(log);
            Assert.NotNull(poll);
        }

        /// <summary>While the controller holds none of the log variables, each poll rebuilds the watches and releases those of the rebuild before.</summary>
        [Fact]
        public void PidLogPollReleasesTheWatchesItRebuilds()
        {
            TestProject project = CreateProject();
            AddPid(project, "PID_1");
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            var app = (OnlineApplication)CorePlatform.Get<IOnlineManager>().GetApplication(project.ActiveApplication);
            // The list behind the private _watches field is taken once, and its Count is read as
            // the polls run.
            var watches = (System.Collections.IList)typeof(OnlineApplication).GetField("_watches", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app);
            app.Login(false);
            var log = engine.Frame.OpenView(new Guid("40bde1fc-9304-40bb-9839-3e692efcbe24"), null);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // Waits at most 5 s for the first rebuild to add watches.
            while (watches.Count == 0 && clock.ElapsedMilliseconds < 5000)
                System.Windows.Forms.Application.DoEvents();
            int firstRebuild = watches.Count;

            // Two more polls at 500 ms.
            clock.Restart();
            while (clock.ElapsedMilliseconds < 1300)
                System.Windows.Forms.Application.DoEvents();

            app.Logout();
            engine.Frame.CloseView(log);
            // A first count of zero would mean the wait ran out with no rebuild. An equal count
            // after two more polls means each rebuild dropped as many watches as it added.
            Assert.NotEqual(0, firstRebuild);
            Assert.Equal(firstRebuild, watches.Count);
        }

        [Fact]
        public void TuningDialogRunsAStepTestOnTheEditorsChart()
        {
            TestProject project = CreateProject();
            PIDControlObject pid = AddPid(project, "PID_1");
            // A one-second chart sample time, set before the editor opens; the expected Tuning
            // below uses control.ChartSampleTime too.
            pid.ChartSampleTime = 1;
            PIDControlEditor editor = OpenEditor(project, pid);
            var control = (PIDControlEditorControl)editor.Control;
            var app = (OnlineApplication)CorePlatform.Get<IOnlineManager>().GetApplication(project.ActiveApplication);
            app.Login(false);
            // PV starts at 10, the plant's baseline.
            app.SetValue("PID_1.PV", 10.0);
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            // The editor gets an online state for the active application, so the tuning reads and
            // writes the logged-in values.
            editor.OnlineState = new _3S.ElreVia.OnlineUI.OnlineState { OnlineApplication = project.ActiveApplication };

            using (var form = new System.Windows.Forms.Form())
            using (var tuning = new Veltebex.PIDControl.Screens.TuningForm(control))
            {
                form.Controls.Add(control);
                form.Show();
                tuning.Show();
                // The start button handler is called directly; the second call, after the loop,
                // ends the run.
                tuning.startButton_Click(null, EventArgs.Empty);
                // The plant: PV holds 10 until sample 32, then ramps as in the calculation tests.
                while (control.ContTuning < 100)
                {
                    System.Windows.Forms.Application.DoEvents();
                    // ContTuning counts the samples taken, and setting PV from it repeats
                    // StepResponse's curve: 10 up to sample 32, then the count less 22.
                    app.SetValue("PID_1.PV", control.ContTuning <= 32 ? 10.0 : control.ContTuning - 22.0);
                }
                tuning.startButton_Click(null, EventArgs.Empty);

                // The MV stepped by the dialog's step, a percentage of the raw MV span, after the baseline.
                Assert.True(control.DeltaMV > 0);
                // VarManualMV is the manual MV from before the step (AntManualMV) plus the step.
                Assert.Equal(control.AntManualMV + control.DeltaMV, control.VarManualMV, 6);
                // The expected values come from the control's own samples, with the step just
                // after EndPointMV and the dialog's step size; the dialog's Gp, Ti and Td must
                // match them to nine decimals.
                var expected = new Tuning(control.ListTuning, 0, control.EndPointMV + 1, control.DeltaMV, 3);
                expected.ControllerParameters(1, control.ChartSampleTime, TuningMethod.PURESTAT);
                Assert.Equal(expected.GetGp, tuning.Gp, 9);
                Assert.Equal(expected.GetTi, tuning.Ti, 9);
                Assert.Equal(expected.GetTd, tuning.Td, 9);
                Assert.False(control.ExecutingTuning);
            }
        }

        [Fact]
        public void ClosingTheTuningDialogDuringARunRestoresTheLoop()
        {
            TestProject project = CreateProject();
            PIDControlObject pid = AddPid(project, "PID_1");
            PIDControlEditor editor = OpenEditor(project, pid);
            var control = (PIDControlEditorControl)editor.Control;
            var app = (OnlineApplication)CorePlatform.Get<IOnlineManager>().GetApplication(project.ActiveApplication);
            app.Login(false);
            // The loop runs in automatic at SP 50 before the tuning starts.
            app.SetValue("PID_1.MANUAL", false);
            app.SetValue("PID_1.SP", 50.0);
            var engine = CorePlatform.Get<_3S.ElreVia.Core.IEngine>();
            engine.Frame = engine.Frame ?? new _3S.ElreVia.Frame.Frame();
            editor.OnlineState = new _3S.ElreVia.OnlineUI.OnlineState { OnlineApplication = project.ActiveApplication };

            using (var form = new System.Windows.Forms.Form())
            using (var tuning = new Veltebex.PIDControl.Screens.TuningForm(control))
            {
                form.Controls.Add(control);
                form.Show();
                tuning.Show();
                tuning.startButton_Click(null, EventArgs.Empty);
                // Starting the tuning switches the loop to manual.
                Assert.True(control.VarManual);

                tuning.Close();

                // Closing the dialog mid-run returns the loop to automatic, with SP still at 50.
                Assert.False(control.VarManual);
                Assert.Equal(50.0, control.VarSP, 6);
            }
        }
    }
}
