/*
 * These tests exercise the CdsObjectsHelper services, each fetched from CorePlatform.Get, usually
 * against a project made by CorePlatform.CreateProject that has an active application, a PLC, a
 * MainTask and a MainPrg POU. Building through BuildCommand calls RecordingVerifier before and
 * after compiling. The verifier stores every context in static lists and reports a warning through
 * the context's messager. Other tests cover name rebuilding, device base names, diagnosis flags,
 * bool parsing, login state, message formatting, POU text updates and adding objects from a
 * factory. Dispose closes the platform after each test, so no test sees another's project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.STObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using CdsObjectsHelper.Devices;
using CdsObjectsHelper.Devices.Services;
using CdsObjectsHelper.Messages;
using CdsObjectsHelper.Objects;
using CdsObjectsHelper.Objects.Services;
using CdsObjectsHelper.Online;
using CdsObjectsHelper.Pous;
using CdsObjectsHelper.Verifications;
using CodeObject;
using Xunit;

namespace Tests.Parts
{
    public class CdsObjectsHelperTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void BuildRunsTheRegisteredVerifiersWithTheCompiledApplication()
        {
            var project = CorePlatform.CreateProject();

            // Runs the build in batch mode with no arguments. The asserts below expect it to have
            // called RecordingVerifier both before and after compiling the active application.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(BuildCommand.Guid).ExecuteBatch(new string[0]);

            // The lists are static and keep contexts from earlier builds in the same run, so only
            // the last entry belongs to this build.
            var context = RecordingVerifier.Before.Last();
            Assert.Equal(project.ActiveApplication, context.Finder.ApplicationStub.ObjectGuid);
            Assert.Equal(project.ActiveApplication, RecordingVerifier.After.Last().Finder.ApplicationStub.ObjectGuid);
            var storage = CorePlatform.Get<IMessageStorage>();
            // The category of the verifier's message is not fixed, so every category is searched.
            // "{0} checked" with "MainTask" must arrive as "MainTask checked" with warning
            // severity.
            Assert.Contains(storage.Categories.SelectMany(storage.GetMessages), m => m.Text == "MainTask checked" && m.Severity == Severity.Warning);
        }

        [Fact]
        public void FinderResolvesTheObjectsOfTheActiveApplication()
        {
            var project = CorePlatform.CreateProject();

            var finder = CorePlatform.Get<IFinderFactory>().CreateFromActiveApplication();

            Assert.Equal(project.Plc, finder.PlcDeviceStub.ObjectGuid);
            Assert.Equal(project.Task, finder.GetTask("MainTask").ObjectGuid);
            Assert.Equal(project.Pou, finder.GetPou("MainPrg").ObjectGuid);
            // A POU name must not count as an existing GVL.
            Assert.False(finder.ExistsGvl("MainPrg"));
            Assert.Equal(project.Task, CorePlatform.Get<IStubber>().ToStub(project.Handle, project.Task).ObjectGuid);
        }

        [Fact]
        public void FinderWithoutReferenceHasNoProject()
        {
            var finder = CorePlatform.Get<IFinderFactory>().CreateWithoutReference();

            Assert.False(finder.HasProject);
            Assert.True(finder.IsEmpty);
        }

        [Fact]
        public void NamesAreRebuiltAsIdentifiers()
        {
            var rebuild = CorePlatform.Get<IRebuildAsIdentifierName>();

            // The leading digit gets an underscore in front, and the space and the two dashes each
            // become one underscore: "1 a--b" gives "_1_a_b".
            Assert.Equal("_1_a_b", rebuild.Execute("1 a--b"));
            Assert.Equal(string.Empty, rebuild.Execute(string.Empty));
        }

        [Fact]
        public void DeviceBaseNamePrefersTheDefaultInstanceName()
        {
            var getDeviceBaseName = CorePlatform.Get<IGetDeviceBaseName>();

            // DefaultInstanceName wins over Name and is also made an identifier ("CPU 1" becomes
            // "CPU_1"). Without it, Name is used as it stands.
            Assert.Equal("CPU_1", getDeviceBaseName.Execute(new DeviceInfo { Name = "NX3010", DefaultInstanceName = "CPU 1" }));
            Assert.Equal("NX3010", getDeviceBaseName.Execute(new DeviceInfo { Name = "NX3010" }));
        }

        [Fact]
        public void DiagnosisIsSetOnThePlcThatOwnsTheObject()
        {
            var plc = new DeviceObject();
            var project = CorePlatform.CreateProject(plc);
            var targetHelper = CorePlatform.Get<ITargetHelper>();

            // The flag is set through the task's stub but must land on the PLC device. Reading it
            // back through the POU's stub gives the same value because both sit below that PLC.
            targetHelper.SetEnableDiagnosisForDevices(project.Stub(project.Task), true);

            Assert.True(((DriverInfo)plc.DriverInfo).EnableDiagnosis);
            Assert.True(targetHelper.GetEnableDiagnosisForDevices(project.Stub(project.Pou)));
        }

        [Fact]
        public void BoolSettingsAcceptZeroAndOneOnly()
        {
            var parser = CorePlatform.Get<IValueParser>();

            // "1" gives true and "FALSE" gives false, while "2" is rejected.
            Assert.True(parser.TryParseBool("1", out var one) && one);
            Assert.True(parser.TryParseBool("FALSE", out var no) && !no);
            Assert.False(parser.TryParseBool("2", out _));
        }

        [Fact]
        public void LoggedInFollowsTheApplicationThatHoldsTheObject()
        {
            var project = CorePlatform.CreateProject();
            var check = CorePlatform.Get<ICheckIfLoggedIn>();

            // The answer follows the login state of the application that holds the object. A null
            // object gives false rather than an exception.
            Assert.False(check.Execute(project.Stub(project.Task)));
            ((OnlineApplication)CorePlatform.Get<IOnlineManager8>().GetApplication(project.ActiveApplication)).Login();
            Assert.True(check.Execute(project.Stub(project.Task)));
            Assert.False(check.Execute(null));
        }

        [Fact]
        public void MessagesAreFormattedAndPointAtTheWholeObject()
        {
            // Handle 7 and a new GUID need no project behind them.
            var reference = new ObjectRef(7, Guid.NewGuid());

            // The format string and its arguments are combined as string.Format does, so "{0} of
            // {1}" with "a" and 2 gives "a of 2".
            var message = CorePlatform.Get<IMessageFactory>().Create(reference, Severity.Error, "{0} of {1}", "a", 2);

            Assert.Equal("a of 2", message.Text);
            Assert.Equal(Severity.Error, message.Severity);
            // Two positions made separately for the same reference must compare equal.
            Assert.Equal(CorePlatform.Get<ISourcePositionFactory>().Create(reference), CorePlatform.Get<ISourcePositionFactory>().Create(reference));
            // "{1}" with only one argument is out of range, so string.Format throws
            // FormatException, and the factory passes it on.
            Assert.Throws<FormatException>(() => CorePlatform.Get<IMessageFactory>().Create(reference, Severity.Error, "{1}", "a"));
        }

        [Fact]
        public void PouTextIsUpdatedOnlyWhenItChanges()
        {
            var project = CorePlatform.CreateProject();
            var pouHelper = CorePlatform.Get<IPouHelper>();

            // The first call changes the text and returns true. The same text again is no change
            // and returns false.
            Assert.True(pouHelper.UpdateST(project.Stub(project.Pou), "PROGRAM MainPrg", "x := 1;"));
            Assert.False(pouHelper.UpdateST(project.Stub(project.Pou), "PROGRAM MainPrg", "x := 1;"));
            var pou = (TestPou)CorePlatform.ObjectMgr.GetObjectToRead(project.Handle, project.Pou).Object;
            // The new text must end up in the TextDocument of the POU's ST implementation.
            Assert.Equal("x := 1;", ((ISTImplementationObject)pou.Implementation).TextDocument.Text);
        }

        [Fact]
        public void TheWizardAddsAnObjectOfAFactoryBelowTheActiveApplicationAndNothingForAnUnknownFactory()
        {
            var project = CorePlatform.CreateProject();
            var add = CorePlatform.Get<IAddNewObjectToApplication>();
            // The task factory is found by its type GUID and adds "Extra". A GUID that no factory
            // has must add nothing and must not throw.
            add.Execute("Extra", TypeGuidAttribute.FromObject(new _3S.ElreVia.TaskConfig.TaskObjectFactory()).Guid);
            add.Execute("Missing", Guid.NewGuid());

            var names = project.Stub(project.ActiveApplication).SubObjectGuids.Select(g => project.Stub(g).Name).ToList();
            Assert.Contains("Extra", names);
            Assert.DoesNotContain("Missing", names);
        }
    }

    /// <summary>
    /// A verifier registered the way the product's verifiers are; it reports each task it sees.
    /// </summary>
    [TypeGuid("{9b4f7f0e-3c1a-4d57-b1e4-2f1d6c5a7e01}")]
    public class RecordingVerifier : IOnBeforeCompileVerifier, IOnAfterCompileVerifier
    {
        /// <summary>
        /// These lists are static, so they collect contexts from every build in the run, and
        /// nothing in these files clears them.
        /// </summary>
        public static readonly List<IVerifyContext> Before = new List<IVerifyContext>();
        public static readonly List<IVerifyContext> After = new List<IVerifyContext>();

        public void VerifyBeforeCompile(IVerifyContext context)
        {
            // The context is recorded before the MainTask check, so builds without a MainTask are
            // recorded too.
            Before.Add(context);
            // a project without a MainTask (one the wizard made) is built without this report
            if (context.Finder.GetTask("MainTask") is { } mainTask)
                context.Messager.Add(mainTask.ToObjectRef(), Severity.Warning, "{0} checked", "MainTask");
        }

        /// <summary>
        /// After compiling, the context is only recorded.
        /// </summary>
        public void VerifyAfterCompile(IVerifyContext context) => After.Add(context);
    }
}
