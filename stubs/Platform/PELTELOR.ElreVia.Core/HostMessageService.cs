// Stand-in for the host platform: the message service of the joined host (one platform under two namespaces):
// errors, information and prompts go to the _3S engine's message service (message boxes, or the console).
namespace PELTELOR.ElreVia.Core
{
    internal class HostMessageService : IMessageService
    {
        private readonly _3S.ElreVia.Core.IMessageService _host;

        public HostMessageService(_3S.ElreVia.Core.IMessageService host)
        {
            _host = host;
        }

        public void Error(string stMessage, string stMessageKey) => _host.Error(stMessage, stMessageKey);

        public void Information(string stMessage, string stMessageKey) => _host.Information(stMessage, stMessageKey);

        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey)
        {
            _3S.ElreVia.Core.PromptResult result = _host.Prompt(stMessage,
                (_3S.ElreVia.Core.PromptChoice)System.Enum.Parse(typeof(_3S.ElreVia.Core.PromptChoice), choice.ToString()),
                (_3S.ElreVia.Core.PromptResult)System.Enum.Parse(typeof(_3S.ElreVia.Core.PromptResult), defaultResult.ToString()), stMessageKey);
            return (PromptResult)System.Enum.Parse(typeof(PromptResult), result.ToString());
        }
    }
}
