// Stand-in for the host platform: the main window with its open views.
namespace _3S.ElreVia.Core.Views
{
    public interface IView
    {
    }

    public interface IFrame
    {
        IView[] GetViews();

        /// <summary>Sets the main window's caption again from the product and the primary project.</summary>
        void UpdateCaption();
    }
}
