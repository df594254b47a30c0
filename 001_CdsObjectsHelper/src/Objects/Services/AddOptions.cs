namespace CdsObjectsHelper.Objects.Services
{
    /// <summary>
    /// How <see cref="IAddNewObjectToApplication"/> adds an object.
    /// </summary>
    public enum AddOptions
    {
        None,
    }
}
