namespace CdsObjectsHelper.Objects.Services
{
    /// <summary>
    /// Turns a name into an identifier-safe one.
    /// </summary>
    public interface IRebuildAsIdentifierName
    {
        string Execute(string baseName);
    }
}
