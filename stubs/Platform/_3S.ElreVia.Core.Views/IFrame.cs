// Stand-in for the host platform: the main window with its open views.
namespace _3S.ElreVia.Core.Views
{
    public interface IView
    {
    }

    public interface IFrame
    {
        IView[] GetViews();

        /// <summary>The open views the view factory of the guid made.</summary>
        IView[] GetViews(System.Guid factoryGuid);

        /// <summary>Sets the main window's caption again from the product and the primary project.</summary>
        void UpdateCaption();

        /// <summary>The message service the window shows its messages with.</summary>
        _3S.ElreVia.Core.IMessageService MessageService { get; }
    }
}
