using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using Xunit;

namespace Tests.Parts
{
    /// <summary>048's customizations of the host's commands, older generation and newer, as the command manager joins them.</summary>
    public class DiagramEditorCustomizedCommandsTests
    {
        [Fact]
        public void EachCustomizationIsTheOneTheCommandManagerHandsOutForItsOriginal()
        {
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
            var components = ComponentManager.Singleton;
            var customizations = components.PlugInCache.GetTypesFast(typeof(ICustomizedCommand).FullName)
                .Select(guid => (ICustomizedCommand)components.CreateInstance(guid)).ToList();

            // the older generation's are among them; no two name the same original (the manager holds one a command)
            Assert.Contains(customizations, c => c.GetType().Name == "CustomizedDeleteCommand");
            foreach (ICustomizedCommand customization in customizations)
                Assert.Equal(customization.GetType(), commands.GetCustomizedCommand(customization.OriginalCommandGuid).GetType());
        }
    }
}
