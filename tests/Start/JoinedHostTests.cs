/*
 * Checks that the platform started for the tests serves both namespaces from one host: the
 * engine's command manager must resolve a batch command the second namespace contributes, and a
 * frame built by the component manager must hold that namespace's factory.
 */
using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.Frame;
using PELTELOR.ElreVia.ExternalFileObject;
using Tests.Parts;
using Xunit;

namespace Tests.Start
{
    /// <summary>The platform as the program starts it is one host for both its namespaces.</summary>
    public class JoinedHostTests
    {
        [Fact]
        public void TheFrameAndTheCommandManagerReachTheSecondNamespacesParts()
        {
            var commands = (CommandManager)CorePlatform.Get<IEngine>().CommandManager;
            var frame = (Frame)ComponentManager.Singleton.CreateInstance<IFrame>(new Guid("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}"));

            Assert.Equal("Export alarms...", commands.GetBatchCommand(new[] { "AlarmConfig", "exportAlarms" }).Name);
            // Single also fails when the factory is registered twice, not only when it is missing.
            Assert.Single(frame.ObjectFactories.OfType<ExternalFileObjectFactory>());
        }
    }
}
