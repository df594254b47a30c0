using _3S.ElreVia.DeviceObject;
using NextoSystem;
using Xunit;

namespace Tests.Parts
{
    public class NextoSystemTests
    {
        [Fact]
        public void RedundancyIsReadFromTheCpuOfTheObject()
        {
            var plc = new DeviceObject();
            plc.Connectors.Add(new Connector().Add(2231369733L, "FALSE").Add(2231369739L, "TRUE"));
            var project = CorePlatform.CreateProject(plc);
            var redundancy = CorePlatform.Get<IRedundancyHelper>();

            Assert.True(redundancy.IsCpuRedundancyEnabledFrom(project.Stub(project.Task)));
            Assert.False(redundancy.IsClusterRedundancyEnabledFrom(project.Stub(project.Task)));
            Assert.True(redundancy.IsRedundantFrom(project.Stub(project.Pou)));
        }

        [Fact]
        public void ACpuWithoutConnectorOrParameterIsNotRedundant()
        {
            var bare = CorePlatform.CreateProject();
            var plc = new DeviceObject();
            plc.Connectors.Add(new Connector().Add(2231369733L, "1"));
            var cluster = CorePlatform.CreateProject(plc);
            var redundancy = CorePlatform.Get<IRedundancyHelper>();

            Assert.False(redundancy.IsRedundantFrom(bare.Stub(bare.Task)));
            Assert.False(redundancy.IsCpuRedundancyEnabledFrom(cluster.Stub(cluster.Task)));
            Assert.True(redundancy.IsRedundantFrom(cluster.Stub(cluster.Task)));
        }
    }
}
