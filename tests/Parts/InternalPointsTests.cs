/*
 * Checks that the internal points module registers its mapping update as a system instance. It
 * also checks that the module's CPU match, loaded by type name through reflection, answers like
 * the match the OEM customization provides. TestOemCustomization returns a TestCpuMatch for
 * section InternalPoints and key DeviceMatch, and that match accepts only its single static Cpu
 * instance.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Xunit;

namespace Tests.Parts
{
    public class InternalPointsTests
    {
        [Fact]
        public void TheMappingUpdateIsASystemInstance()
        {
            CorePlatform.Get<IEngine>();

            Assert.Single(ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<InternalPoints.MappingVariableUpdate>());
        }

        [Fact]
        public void TheCpuMatchIsTheOneTheOemCustomizationNames()
        {
            CorePlatform.Get<IEngine>();
            var type = typeof(InternalPoints.MappingVariableUpdate).Assembly.GetType("InternalPoints.Bindings.Matches.CpuInternalPointsMatch");
            // Passing true lets Activator use a non-public parameterless constructor of the type
            // found by name.
            var match = (IDeviceMatch)Activator.CreateInstance(type, true);

            Assert.True(match.IsMatch(TestCpuMatch.Cpu));
            Assert.False(match.IsMatch(new DeviceIdentification()));
            Assert.Null(match.FindConnector(null));
        }

        private sealed class TestCpuMatch : IDeviceMatch
        {
            public static readonly DeviceIdentification Cpu = new DeviceIdentification();
            /// <summary>
            /// The operands are an interface and a class, so == compares references. A new
            /// DeviceIdentification with the same empty fields is therefore not the CPU.
            /// </summary>
            public bool IsMatch(IDeviceIdentification deviceIdentification) => deviceIdentification == Cpu;
            public IConnector FindConnector(IConnectorCollection connectorCollection) => null;
        }

        /// <summary>
        /// The OEM setting the product sets for the internal points' CPU match.
        /// </summary>
        [TypeGuid("{8c3e5f21-7a4b-4d6e-b2f9-3e1a5c7d9b04}")]
        public class TestOemCustomization : IOEMCustomizationProvider
        {
            public object GetValue(string section, string key) => section == "InternalPoints" && key == "DeviceMatch" ? new TestCpuMatch() : null;
        }
    }
}
