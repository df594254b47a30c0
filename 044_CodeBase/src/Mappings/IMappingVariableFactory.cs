namespace DeviceBinding.Mappings
{
    /// <summary>
    /// The service that creates the variables of device mappings. The parts take it through
    /// injection; no member of it is called yet.
    /// </summary>
    public interface IMappingVariableFactory
    {
    }
}
