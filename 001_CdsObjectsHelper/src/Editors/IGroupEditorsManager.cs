namespace CdsObjectsHelper.Editors
{
    /// <summary>
    /// Hands out new groups of editors.
    /// </summary>
    public interface IGroupEditorsManager
    {
        IGroupEditors CreateGroup();
    }
}
