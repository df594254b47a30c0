using DeviceBinding.Mappings;
using Xunit;

namespace Tests.Parts
{
    public class MappingVariableTests
    {
        /// <summary>
        /// The I/O mapping update writes a channel bit as "access.bit" only for a symbol: a name read
        /// back gives its access name apart from the bit it ends in, and a direct address as it is.
        /// </summary>
        [Fact]
        public void ANamesBitAndDirectAddressAreReadApartFromItsAccessName()
        {
            IMappingVariable variable = CorePlatform.Get<IMappingVariableFactory>().Create(false, false, false, false, true, true, false, true);

            variable.VariableName = "Inputs.3";
            Assert.Equal(("Inputs", 3, (string)null), (variable.AccessName, variable.BitIndex, variable.DirectVariable));

            variable.VariableName = "%IX0.3";
            Assert.Equal(("%IX0.3", 3, "%IX0.3"), (variable.AccessName, variable.BitIndex, variable.DirectVariable));
        }
    }
}
