// Stand-in for the host platform: holds the messages of each category and tells when one is added.
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.Messages
{
    [TypeGuid("{6A0E3F52-1B7C-4D2E-8A9F-0C1D2E3F4A52}")]
    [SystemInterface("_3S.ElreVia.Core.Messages.IMessageStorage")]
    public class MessageStorage : IMessageStorage
    {
        private readonly List<KeyValuePair<IMessageCategory, List<IMessage>>> _messages = new List<KeyValuePair<IMessageCategory, List<IMessage>>>();

        public IMessageCategory[] Categories => _messages.Select(m => m.Key).ToArray();

        public event MessageEventHandler MessageAdded;

        public void AddMessage(IMessageCategory category, IMessage message)
        {
            List<IMessage> list = Find(category);
            if (list == null)
            {
                list = new List<IMessage>();
                _messages.Add(new KeyValuePair<IMessageCategory, List<IMessage>>(category, list));
            }
            list.Add(message);
            MessageAdded?.Invoke(category, message);
        }

        public IMessage[] GetMessages(IMessageCategory category)
        {
            return Find(category)?.ToArray();
        }

        public IMessage[] GetMessages(IMessageCategory category, Severity severities)
        {
            return Find(category)?.Where(m => (m.Severity & severities) != 0).ToArray() ?? new IMessage[0];
        }

        public void ClearMessages(IMessageCategory category)
        {
            Find(category)?.Clear();
        }

        /// <summary>Categories are matched by their class, so a new instance of one finds its messages.</summary>
        private List<IMessage> Find(IMessageCategory category)
        {
            return _messages.Where(m => m.Key.GetType() == category.GetType()).Select(m => m.Value).FirstOrDefault();
        }
    }
}
