// Stand-in for the host platform: messages, their categories and the message storage the message view shows.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PELTELOR.ElreVia.Core.Messages
{
    public enum Severity
    {
        Information,
        Warning,
        Error,
        FatalError,
        Critical = FatalError,
        Verbose,
        /// <summary>A message that reports an exception.</summary>
        Exception
    }

    /// <summary>A message with the number and prefix the compiler gives it.</summary>
    public interface IMessage4 : IMessage
    {
        uint? Number { get; }

        string Prefix { get; }
    }

    public interface IMessage
    {
        int ProjectHandle { get; }
        Guid ObjectGuid { get; }
        long Position { get; }
        short PositionOffset { get; }
        short Length { get; }
        string Text { get; }
        Severity Severity { get; }
    }

    /// <summary>The same category as the _3S one: the one message list shows both.</summary>
    public interface IMessageCategory : _3S.ElreVia.Core.Messages.IMessageCategory
    {
        Icon Icon { get; }
        string Text { get; }
    }

    public interface IMessageStorage
    {
        void AddMessage(IMessageCategory category, IMessage message);
        void ClearMessages(IMessageCategory category);
        IMessage[] GetMessages(IMessageCategory category);
    }

    /// <summary>A plain message without a place in a project.</summary>
    public class Message : IMessage
    {
        public Message(string stText, Severity severity)
        {
            Text = stText;
            Severity = severity;
        }

        public int ProjectHandle => -1;
        public Guid ObjectGuid => Guid.Empty;
        public long Position => 0;
        public short PositionOffset => 0;
        public short Length => 0;
        public string Text { get; }
        public Severity Severity { get; }
        public override string ToString() => Severity + ": " + Text;
    }

    /// <summary>
    /// The messages by category, in the order they came; in a joined host (one platform under two namespaces) they
    /// go to the _3S message storage too, which the frame's message list and the console show.
    /// </summary>
    public class MessageStorage : IMessageStorage
    {
        private static readonly Dictionary<IMessageCategory, List<IMessage>> s_messages = new Dictionary<IMessageCategory, List<IMessage>>();

        private static _3S.ElreVia.Core.Messages.IMessageStorage HostStorage
        {
            get
            {
                _3S.ElreVia.Core.Messages.IMessageStorage storage = null;
                Components.ComponentManager.Singleton?.Host?.InstanceFactory.TryGetSystemInstance(out storage);
                return storage;
            }
        }

        public void AddMessage(IMessageCategory category, IMessage message)
        {
            List<IMessage> list;
            if (!s_messages.TryGetValue(category, out list))
                s_messages[category] = list = new List<IMessage>();
            list.Add(message);
            HostStorage?.AddMessage(category, new HostMessage(message));
        }

        public void ClearMessages(IMessageCategory category)
        {
            s_messages.Remove(category);
            HostStorage?.ClearMessages(category);
        }

        public IMessage[] GetMessages(IMessageCategory category)
        {
            List<IMessage> list;
            return s_messages.TryGetValue(category, out list) ? list.ToArray() : new IMessage[0];
        }
    }
}
