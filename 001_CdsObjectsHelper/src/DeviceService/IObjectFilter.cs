namespace DeviceService
{
    /// <summary>
    /// The objects (by their factories) a target may not add.
    /// </summary>
    public interface IObjectFilter
    {
    }

    public interface IObjectRelationship
    {
    }
}
