using _3S.ElreVia.Core.Components;

namespace CodeBase.Mappings
{
    /// <summary>Makes the mapping variables of the device bindings, with the eight options as given.</summary>
    [TypeGuid("{3C7E19A4-6D2B-4F80-9E15-B8A4D2C6F071}")]
    [SystemInterface("DeviceBinding.Mappings.IMappingVariableFactory")]
    public class MappingVariableFactory : global::DeviceBinding.Mappings.IMappingVariableFactory
    {
        public global::DeviceBinding.Mappings.IMappingVariable Create(bool option1, bool option2, bool option3, bool option4, bool option5, bool option6, bool option7, bool option8)
        {
            return new MappingVariable(option1, option2, option3, option4, option5, option6, option7, option8);
        }
    }
}
