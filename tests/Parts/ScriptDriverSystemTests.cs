/*
 * Runs scripts through ScriptHost that use the system object. They write and read back messages,
 * run a command by its batch names, dump the scripting API, and check that a bad prompt_handling
 * value is refused.
 */
using System.IO;
using System.Linq;
using _3S.ElreVia.Core.Messages;
using PELTELOR.ElreVia.ScriptEngine;
using Xunit;

namespace Tests.Parts
{
    public class ScriptDriverSystemTests
    {
        [Fact]
        public void SystemWritesTextMessagesIntoTheScriptCategoryAndReadsThemBack()
        {
            Assert.Equal(0, ScriptHost.Run(
                "from _3S.ElreVia.Core.Messages import Severity\n" +
                "system.write_message(Severity.Text, 'to standard output', None, -1, 0)\n" +
                "print(len(system.get_messages('')))\n"));
            // A Severity.Text message appears as "Text: …". get_messages('') then counts 1, and
            // that printed count comes back at Information severity.
            Assert.Equal(new[] { "Text: to standard output", Severity.Information + ": 1" }, ScriptHost.Program.Messages);
        }

        [Fact]
        public void SystemRunsACommandByItsBatchName()
        {
            string inner = ScriptHost.WriteScript("print('inner ran')\n");
            // The inner script runs to completion inside the outer one, so its output comes before
            // "outer done".
            Assert.Equal(0, ScriptHost.Run(
                "cmd = system.commands['script', 'executewithletter']\n" +
                "cmd.execute(r'" + inner + "')\n" +
                "print('outer done')\n"));
            Assert.Equal(new[] { "inner ran", "outer done" }, ScriptHost.ScriptMessages);
        }

        [Fact]
        public void SystemDescribesTheScriptingApi()
        {
            Assert.Equal(0, ScriptHost.Run("print(system.dump_scripting_api())\n"));
            string dump = string.Join("\n", ScriptHost.ScriptMessages);
            Assert.Contains("system: PELTELOR.ElreVia.ScriptDriverSystem.SystemImpl", dump);
            Assert.Contains("    write_message(", dump);
            // The dump lists members indented by four spaces and leaves out dump_scripting_api
            // itself.
            Assert.DoesNotContain("dump_scripting_api", dump);
        }

        [Fact]
        public void AnUnknownPromptHandlingFlagIsRefused()
        {
            // 64 is not an accepted flag, so the assignment fails and the run returns 1.
            Assert.Equal(1, ScriptHost.Run("system.prompt_handling = 64\n"));
        }
    }
}
