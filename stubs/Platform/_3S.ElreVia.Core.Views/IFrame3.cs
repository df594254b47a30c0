// Stand-in for the host platform: the frame version 048's page-setup customization casts to, which tells that
// a modal editor view is about to open. The stand-in's frame opens no modal editor views, so it never tells it.
namespace _3S.ElreVia.Core.Views
{
    public interface IFrame3 : IFrame
    {
        event ModalViewCancelEventHandler ModalViewOpening;
    }

    /// <summary>Tells which modal editor view is about to open; a handler may cancel that.</summary>
    public class ModalViewCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        public ModalViewCancelEventArgs(IEditorView view)
        {
            View = view;
        }

        public IEditorView View { get; }
    }

    public delegate void ModalViewCancelEventHandler(object sender, ModalViewCancelEventArgs e);
}
