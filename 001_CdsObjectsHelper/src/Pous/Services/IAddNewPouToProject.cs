namespace CdsObjectsHelper.Pous.Services
{
    /// <summary>
    /// Adds a POU under the path (null: the active application) with its declaration, either in a
    /// language or with its ST implementation text.
    /// </summary>
    public interface IAddNewPouToProject
    {
        void Execute(string path, string name, string interfaceText, IecLanguage iecLanguage);

        void Execute(string path, string name, string interfaceText, string implementText);
    }
}
