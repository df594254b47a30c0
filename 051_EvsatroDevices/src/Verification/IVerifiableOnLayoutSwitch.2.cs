using _3S.ElreVia.Core.Views;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.Verification
{
    /// <summary>
    /// This interface provides an infrastructure to verify configuration information
    /// when switching editor layouts.
    /// </summary>
    public interface IVerifiableOnLayoutSwitch
    {
        /// <summary>
        /// Allows the device to be verified for configurations.
        /// This verification method is called when switching editor layouts.
        /// </summary>
        /// <param name="verifier">The verifier used for message creation and sharing.</param>
        /// <param name="visibleEditorView">The active editor view when switching layouts.</param>
        void Verify(IVerifier verifier, IEditorView visibleEditorView);
    }
}
