using _3S.ElreVia.Core.Messages;

namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// A check of a binding's values, declared as an attribute on the binding class or on one of
    /// its properties. After <see cref="Verifier"/> returned false, the messages and severity tell
    /// what was wrong.
    /// </summary>
    public interface IDeviceVerifier : global::DeviceBinding.Verifiers.IDeviceMessage
    {
        /// <summary>
        /// Returns false when the binding's values fail the check.
        /// </summary>
        bool Verifier(IDeviceBinding deviceBinding);
    }

    /// <summary>
    /// A verifier that can give more than one message: after a failed <see cref="IDeviceVerifier.Verifier"/>,
    /// each <see cref="MoveNext"/> that returns true puts the next message in its properties.
    /// </summary>
    public interface IMultipleMessagesVerifier
    {
        bool MoveNext();
    }
}

namespace DeviceBinding.Verifiers
{
    /// <summary>
    /// What a verifier tells after a failed check: the messages, the severity and whether the
    /// binding may still be saved.
    /// </summary>
    public interface IDeviceMessage
    {
        string FullMessage { get; }

        string ShortMessage { get; }

        Severity Severity { get; }

        /// <summary>
        /// Gets a value indicating whether a binding that fails this check must not be saved.
        /// </summary>
        bool IsDeniedSave { get; }
    }

    /// <summary>
    /// The verifier attributes written for the older binding framework; the adapter runs them as
    /// any <see cref="CodeBase.DeviceBinding.IDeviceVerifier"/>.
    /// </summary>
    public interface ILegacyDeviceVerifier : CodeBase.DeviceBinding.IDeviceVerifier
    {
    }
}
