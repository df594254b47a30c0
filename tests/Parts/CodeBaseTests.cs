/*
 * Checks the code-base layer against the running platform: product setup and the project profiles
 * it exposes, filtering of the wizard POU's languages, a Boolean task setting's default, a
 * redundant-project task verifier run through the build command, and the extended compile event.
 * Every test works on static platform state, so Dispose closes everything after each test. The
 * verifier subclass at the end of the file finds the test's project through a static handle that
 * the test sets before it builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using CdsObjectsHelper.Verifications;
using CodeBase;
using CodeBase.Customization;
using CodeBase.Customization.Serializable;
using CodeBase.Guids;
using CodeBase.Verifiers;
using Xunit;

namespace Tests.Parts
{
    public class CodeBaseTests : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance per test and disposes it afterwards, so CloseAll runs after
        /// every test and clears the projects and other state the test created.
        /// </summary>
        public void Dispose() => CorePlatform.CloseAll();

        /// <summary>
        /// Two GetDirectoryName calls climb from the test assembly file to the parent of its
        /// folder, and that folder is what each Setup call receives as its last argument.
        /// </summary>
        private static readonly string ProgramFolder = Path.GetDirectoryName(Path.GetDirectoryName(typeof(CodeBaseTests).Assembly.Location));

        [Fact]
        public void SetupDerivesProfileNameAndFolders()
        {
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", ProgramFolder);

            // The expected profile name is the display name given as the second argument, followed
            // by a version suffix.
            Assert.Equal("MasterTool IEC XE 3.77", ProductDef.ProfileName);
            var programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            // The expected root is Program Files, then the third Setup argument, then
            // ProductPathComponent, then the product name with its spaces removed; LacBinaries
            // sits directly under that root.
            var root = Path.Combine(programFiles, "Veltebex", ProductDef.ProductPathComponent, "MasterToolIECXE");
            Assert.Equal(root, ProductDef.RootFolder);
            Assert.Equal(Path.Combine(root, "LacBinaries"), ProductDef.LacBinaries);
        }

        [Fact]
        public void OemFileGivesTheProjectProfiles()
        {
            // Setup is repeated because xUnit may run each test alone or in any order.
            ProductDef.Setup("MasterTool IEC XE", "MasterTool IEC XE", "Veltebex", ProgramFolder);
            var profiles = Oem.Profiles;

            Assert.Equal("Single", profiles.FreeProfile);
            Assert.True(profiles.ContainsProfile("Redundancy"));
            Assert.True(profiles.IsProfileKind("Machine", ProjectProfileKinds.Machine));
            // The flags are combined, and "Single" is expected to carry neither the Machine bit
            // nor the Rtu bit.
            Assert.False(profiles.IsProfileKind("Single", ProjectProfileKinds.Machine | ProjectProfileKinds.Rtu));
            Assert.Equal("Machine", profiles.GetLocalizedProfileName("Machine"));
            Assert.False(profiles.ContainsProfile("Unknown"));
            // A blank name is expected to yield null, not the free profile.
            Assert.Null(profiles.FixProfileName(" "));
        }

        [Fact]
        public void WizardPouOffersIncludedLanguagesLessExcludedOnes()
        {
            var st = ImplementationFactoryGuids.STGuid.ToString();
            var ld = ImplementationFactoryGuids.LDGuid.ToString();
            var pou = new Pou(new OemPou { ExcludedLanguages = new[] { new OemExcludedLanguage { Value = ld, OnlyRedundantProject = true } } });
            // The LD exclusion is flagged OnlyRedundantProject. With false all seven languages are
            // still offered, and with true LD is rejected, so the flag argument decides whether
            // that exclusion applies.
            Assert.Equal(7, pou.GetLanguages(false).Count());
            Assert.False(pou.IsValidLanguage(ImplementationFactoryGuids.LDGuid, true));

            // An included list narrows what is offered to exactly the listed languages, in this
            // case ST alone.
            var only = new Pou(new OemPou { IncludedLanguages = new[] { new OemIncludedLanguage { Value = st } } });
            Assert.Equal(new[] { ImplementationFactoryGuids.STGuid }, only.GetLanguages(true));
        }

        [Fact]
        public void ABooleanTaskSettingTakesItsConfiguredDefault()
        {
            // Value holds two choices separated by a semicolon, and the test expects DefaultValue
            // to follow Default rather than the first choice.
            var watchdogEnable = new BooleanTaskValue(new OemValue { Value = "true;false", Default = "false" });

            Assert.False(watchdogEnable.DefaultValue);
        }

        [Fact]
        public void RedundantProjectVerifierReportsEachTaskNotAllowed()
        {
            var project = CorePlatform.CreateProject();
            // Tasks are added under the parent of the project's task stub. "Rx_Fast" matches the
            // verifier's allowed prefix, and "Other" matches neither that prefix nor the allowed
            // name.
            var taskConfig = project.Stub(project.Task).ParentObjectGuid;
            CorePlatform.ObjectMgr.AddObject(project.Handle, taskConfig, Guid.NewGuid(), new TestTask(), "Rx_Fast", -1);
            CorePlatform.ObjectMgr.AddObject(project.Handle, taskConfig, Guid.NewGuid(), new TestTask(), "Other", -1);
            // The verifier is static and registered for every build, so pointing it at this handle
            // keeps it from reporting on other projects.
            TestRedundantTasksVerifier.ProjectHandle = project.Handle;

            // The build command is run in batch mode with no arguments, and the verifiers run as
            // part of it.
            CorePlatform.Get<IEngine>().CommandManager.GetCommand(BuildCommand.Guid).ExecuteBatch(new string[0]);

            var storage = CorePlatform.Get<IMessageStorage>();
            // Messages are gathered from every category and kept only if they are errors ending
            // with the verifier's fixed suffix, so the result is exactly one entry per disallowed
            // task.
            var errors = storage.Categories.SelectMany(storage.GetMessages).Where(m => m.Severity == Severity.Error && m.Text.EndsWith(" is not allowed in a redundant project")).Select(m => m.Text);
            Assert.Equal(new[] { "Task Other is not allowed in a redundant project" }, errors);
        }

        [Fact]
        public void CompileHandsTheExtendedListenersTheApplicationAndSharedEditors()
        {
            var project = CorePlatform.CreateProject();
            var events = CorePlatform.Get<CodeBase.CommonInterfaces.IEventManager>();
            var seen = new List<CodeBase.Compiler.CompileHandling.IExtendedCompileEventArgs>();
            CodeBase.Compiler.CompileHandling.ExtendedCompileEventHandler handler = (sender, e) => seen.Add(e);
            events.BeforeCompileExtended += handler;
            try
            {
                ((LanguageModelManager)CorePlatform.Get<ILanguageModelManager>()).Compile(project.ActiveApplication);
            }
            finally
            {
                // The handler is removed in finally, so the shared event manager does not keep
                // adding to this list during later tests, even when Compile throws.
                events.BeforeCompileExtended -= handler;
            }

            // Assert.Single fails if the event fired zero times or more than once.
            Assert.Equal(project.ActiveApplication, Assert.Single(seen).ApplicationGuid);
            Assert.NotNull(seen[0].Editors);
        }
    }

    /// <summary>
    /// A redundant-project task verifier registered the way the product's subclass is; it checks
    /// only the project the test names.
    /// </summary>
    [TypeGuid("{4f0c2a61-8d3e-4b7a-9a55-0e6b1c2d3f47}")]
    public class TestRedundantTasksVerifier : RedundantProjectTasksVerifiers
    {
        /// <summary>
        /// Stays at -1 until a test assigns a project handle.
        /// </summary>
        public static int ProjectHandle = -1;

        /// <summary>
        /// Tasks with exactly this name are allowed.
        /// </summary>
        public override List<string> AllowedTasks => new List<string> { "MainTask" };

        /// <summary>
        /// Any task whose name starts with this prefix is allowed, which is why "Rx_Fast" goes
        /// unreported.
        /// </summary>
        public override List<string> AllowedTaskPrefixes => new List<string> { "Rx_" };

        /// <summary>
        /// The check runs only when the verify context's finder reports the handle stored above.
        /// </summary>
        public override bool ShouldRunVerification(IVerifyContext context) => context.Finder.ProjectHandle == ProjectHandle;
    }
}
