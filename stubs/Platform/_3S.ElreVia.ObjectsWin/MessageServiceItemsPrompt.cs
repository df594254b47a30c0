// Stand-in for the host platform: the objects dialogs' prompt that lists items (objects) for the
// user to tick, on any message service. The stand-in asks the service's plain prompt with the items listed below the message;
// a Yes or OK answer ticks every item, any other ticks none.
using System;
using System.Linq;
using _3S.ElreVia.Core;

namespace _3S.ElreVia.ObjectsWin
{
    public static class MessageServiceItemsPrompt
    {
        public static PromptResult Prompt(this IMessageService messageService, string stMessage, object[] items, PromptChoice choice, PromptResult defaultResult, out bool[] selection)
        {
            string text = stMessage + Environment.NewLine + string.Join(Environment.NewLine, items.Select(item => "  " + item));
            PromptResult result = messageService.Prompt(text, choice, defaultResult);
            bool ticked = result == PromptResult.Yes || result == PromptResult.OK;
            selection = items.Select(_ => ticked).ToArray();
            return result;
        }
    }
}
