/*
 * Checks the redundancy helper and the module counter against devices built in the test. The
 * redundancy tests put parameters on the CPU's connector and ask, starting from a task or POU of
 * the project, whether redundancy is on. The last test adds modules below the PLC and counts them
 * by device id through a finder on the active application.
 */
using _3S.ElreVia.DeviceObject;
using NextoSystem;
using Xunit;

namespace Tests.Parts
{
    public class NextoSystemTests : System.IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void RedundancyIsReadFromTheCpuOfTheObject()
        {
            var cpu = new DeviceObject();
            // With the first parameter FALSE and the second TRUE, CPU redundancy is on, cluster
            // redundancy is off, and the object counts as redundant.
            cpu.Connectors.Add(new Connector().Add(2231369733L, "FALSE").Add(2231369739L, "TRUE"));
            var project = CorePlatform.CreateProjectWithCpu(cpu);
            var redundancy = CorePlatform.Get<IRedundancyHelper>();

            // Each query takes an object of the project rather than the CPU itself and answers for
            // the CPU that object belongs to.
            Assert.True(redundancy.IsCpuRedundancyEnabledFrom(project.Stub(project.Task)));
            Assert.False(redundancy.IsClusterRedundancyEnabledFrom(project.Stub(project.Task)));
            Assert.True(redundancy.IsRedundantFrom(project.Stub(project.Pou)));
        }

        [Fact]
        public void ACpuWithoutConnectorOrParameterIsNotRedundant()
        {
            var bare = CorePlatform.CreateProject();
            var cpu = new DeviceObject();
            // Only the first parameter is set, and to 1 rather than TRUE; the second is absent.
            cpu.Connectors.Add(new Connector().Add(2231369733L, "1"));
            var cluster = CorePlatform.CreateProjectWithCpu(cpu);
            var redundancy = CorePlatform.Get<IRedundancyHelper>();

            // A project whose CPU has none of these parameters is not redundant.
            Assert.False(redundancy.IsRedundantFrom(bare.Stub(bare.Task)));
            Assert.False(redundancy.IsCpuRedundancyEnabledFrom(cluster.Stub(cluster.Task)));
            // Without the second parameter, CPU redundancy reads as off, yet the first parameter
            // alone makes the object redundant.
            Assert.True(redundancy.IsRedundantFrom(cluster.Stub(cluster.Task)));
        }

        [Fact]
        public void TheWizardCountsTheSetsModulesOfADeviceIdBelowTheController()
        {
            var project = CorePlatform.CreateProject();
            // The same id appears twice along with one other id, so the count of 2 shows that
            // modules are matched by id rather than all counted.
            foreach (var id in new[] { "0000 4000", "0000 4000", "0000 1000" })
            {
                var module = new DeviceObject { DeviceIdentification = new DeviceIdentification { Type = 40066, Id = id, Version = "1.0.0.0" } };
                CorePlatform.ObjectMgr.AddObject(project.Handle, project.Plc, System.Guid.NewGuid(), module, "Module", -1);
            }
            var finder = CorePlatform.Get<CdsObjectsHelper.Objects.IFinderFactory>().CreateFromActiveApplication();
            var nextoSet = CorePlatform.Get<NextoSet.INextoSetRepository>().GetNextoSet<NextoSet.INextoTag>();
            var modules = new NextoSet.NextoModules(new NextoSet.NextoFinder(nextoSet, finder, CorePlatform.Get<CdsObjectsHelper.Editors.IEditorHelper>()));

            Assert.Equal(2, modules.CountModules("0000 4000"));
            Assert.Equal(0, modules.CountModules("0000 9999"));
        }
    }
}
