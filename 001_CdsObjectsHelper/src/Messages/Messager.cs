using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;

namespace CdsObjectsHelper.Messages
{
    /// <summary>
    /// Builds each message through the message factory and adds it to the compile category of the
    /// message storage.
    /// </summary>
    [TypeGuid("{6d9650a9-1998-48c5-8431-f38260441717}")]
    internal class Messager : IMessager
    {
        public void Add(CodeObject.ObjectRef objectRef, Severity severity, string textFormat, params object[] textArgs)
        {
            var message = AP.Deps.MessageFactory.Create(objectRef, severity, textFormat, textArgs);
            AP.Deps.MessageStorage.AddMessage(AP.Deps.CompileMessageCategory, message);
        }
    }
}
