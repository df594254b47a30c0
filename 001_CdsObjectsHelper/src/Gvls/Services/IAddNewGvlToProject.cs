namespace CdsObjectsHelper.Gvls.Services
{
    /// <summary>
    /// Adds an empty global variable list under the path (null: the active application).
    /// </summary>
    public interface IAddNewGvlToProject
    {
        void Execute(string path, string name);
    }
}
