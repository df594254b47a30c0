using System;
using _3S.ElreVia.Core.Messages;

namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// A message of the EtherCAT plug-in in the message storage: its text and severity, and the
    /// object (and position in it) it tells of.
    /// </summary>
    public class EtherCATMessage : IMessage
    {
        public EtherCATMessage(string text, Severity severity, Guid objectGuid)
            : this(text, severity, objectGuid, 0)
        {
        }

        public EtherCATMessage(string text, Severity severity, Guid objectGuid, long position)
        {
            Text = text;
            Severity = severity;
            ObjectGuid = objectGuid;
            Position = position;
        }

        public string Text { get; }

        public Severity Severity { get; }

        /// <summary>The object the message tells of, or Guid.Empty.</summary>
        public Guid ObjectGuid { get; }

        public long Position { get; }
    }

    /// <summary>The message category of the EtherCAT plug-in, one for all its messages.</summary>
    public class EtherCATMessageCategory : IMessageCategory
    {
        public static readonly EtherCATMessageCategory Instance = new EtherCATMessageCategory();

        private EtherCATMessageCategory()
        {
        }

        public string Text
        {
            get { return "EtherCAT"; }
        }
    }
}
