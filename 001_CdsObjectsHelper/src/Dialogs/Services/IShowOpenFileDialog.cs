namespace CdsObjectsHelper.Dialogs.Services
{
    public interface IShowOpenFileDialog
    {
    }
}
