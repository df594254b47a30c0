// Stand-in for the host platform: how prompts are handled while a script runs.
using System;

namespace PELTELOR.ElreVia.ScriptEngine
{
    [Flags]
    public enum PromptHandling
    {
        NONE = 0,
        SHOW_PROMPT = 1,
        SEND_ANSWER = 2,
        ANSWER_MESSAGE_BOX = 4,
        ANSWER_DOWNLOAD_INFORMATION = 8,
        ANSWER_CONFIGURATION_MESSAGE_BOX = 16
    }
}
