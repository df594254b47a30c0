using _3S.ElreVia.Core.Views;
using Evsatro.DiagramEditor.Verifications;

namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// Runs when the editor is switched. The view passed in is the one that is now visible, not the
    /// previous one.
    /// </summary>
    public interface IVerifiableOnLayoutSwitch
    {
        /// <summary>
        /// Is triggered when the current editor is switched
        /// </summary>
        /// <param name="verifier">the verifier collecting the messages</param>
        /// <param name="visibleEditorView">the editor view that is now visible</param>
        void Verify(IVerifier verifier, IEditorView visibleEditorView);
    }
}
