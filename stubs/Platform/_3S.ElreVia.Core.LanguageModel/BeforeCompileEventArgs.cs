// Stand-in for the host platform: the compile about to start; the listeners may add messages that
// the compile reports in the compile message category.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Messages;

namespace _3S.ElreVia.Core.LanguageModel
{
    public class BeforeCompileEventArgs : CompileEventArgs
    {
        private readonly List<IMessage> _messages = new List<IMessage>();

        public BeforeCompileEventArgs(Guid applicationGuid)
            : base(applicationGuid)
        {
        }

        public IEnumerable<IMessage> Messages => _messages;

        public void AddMessage(IMessage message)
        {
            _messages.Add(message);
        }
    }
}
