using System.Collections.Generic;
using System.Globalization;
using _3S.ElreVia.Core.Messages;
using CodeBase.DeviceBinding;

namespace DeviceBinding.Verifiers
{
    /// <summary>
    /// A check of a binding's values as a whole, declared as an attribute on the binding class: it
    /// gives one message for each property that fails (none when all pass).
    /// </summary>
    public interface IDevicePropertyVerifier
    {
        IEnumerable<IDeviceMessage> Verify(DeviceVerifierContext context);
    }

    /// <summary>
    /// A message about one bound property of a binding.
    /// </summary>
    public interface IPropertyMessage : IDeviceMessage
    {
        string PropertyName { get; }
    }

    /// <summary>
    /// Makes the messages a property verifier gives.
    /// </summary>
    public interface IDeviceMessager
    {
        IPropertyMessage CreateError(string propertyName, string fullMessage, string shortMessage, params object[] args);
    }

    /// <summary>
    /// What a property verifier is handed: the binding, the adapter that loaded it and the messager.
    /// </summary>
    public class DeviceVerifierContext
    {
        private readonly IDeviceBinding _deviceBinding;

        public DeviceVerifierContext(IDeviceAdapter deviceAdapter, IDeviceBinding deviceBinding)
        {
            DeviceAdapter = deviceAdapter;
            _deviceBinding = deviceBinding;
            Messager = new DeviceMessager();
        }

        public IDeviceAdapter DeviceAdapter { get; }

        public IDeviceMessager Messager { get; }

        public IDeviceBinding GetDeviceBinding()
        {
            return _deviceBinding;
        }

        private sealed class DeviceMessager : IDeviceMessager
        {
            public IPropertyMessage CreateError(string propertyName, string fullMessage, string shortMessage, params object[] args)
            {
                return new PropertyMessage(propertyName, Format(fullMessage, args), Format(shortMessage, args), Severity.Error);
            }

            private static string Format(string text, object[] args)
            {
                return args == null || args.Length == 0 ? text : string.Format(CultureInfo.CurrentCulture, text, args);
            }
        }

        private sealed class PropertyMessage : IPropertyMessage
        {
            public PropertyMessage(string propertyName, string fullMessage, string shortMessage, Severity severity)
            {
                PropertyName = propertyName;
                FullMessage = fullMessage;
                ShortMessage = shortMessage;
                Severity = severity;
            }

            public string PropertyName { get; }

            public string FullMessage { get; }

            public string ShortMessage { get; }

            public Severity Severity { get; }

            public bool IsDeniedSave => false;
        }
    }
}
