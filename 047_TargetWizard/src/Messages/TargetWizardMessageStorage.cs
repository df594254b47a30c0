using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;

namespace TargetWizard.Messages
{
    /// <summary>
    /// Puts the wizard's messages into the host's message list.
    /// </summary>
    [TypeGuid("{5B0E2C7D-8F14-4A39-B6E2-7C1D9A3F4E58}")]
    internal class TargetWizardMessageStorage : ITargetWizardMessageStorage
    {
        public void AddMessage(Severity severity, string text)
        {
            AP.Deps.MessageStorage.AddMessage(AP.Deps.MessageCategory, new TargetWizardMessage(severity, text));
        }

        private class TargetWizardMessage : IMessage
        {
            public TargetWizardMessage(Severity severity, string text)
            {
                Severity = severity;
                Text = text;
            }

            public Severity Severity { get; }

            public string Text { get; }
        }
    }
}
