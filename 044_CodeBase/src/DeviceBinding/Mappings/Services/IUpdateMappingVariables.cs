namespace DeviceBinding.Mappings.Services
{
    public interface IUpdateMappingVariables
    {
    }
}
