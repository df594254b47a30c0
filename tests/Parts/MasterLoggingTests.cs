/*
 * Exercises MasterLogger end to end. Entries logged before Start are dropped, Start replaces
 * existing log files and writes a log_starting entry, and each session's end entry carries its
 * begin attributes, its end attributes and a duration. The same entries go to a plain writer and
 * an indented writer, and in the indented output a nested entry sits deeper than its parent.
 * Calling Start again after Stop throws.
 */
using System;
using System.IO;
using System.Linq;
using MasterLogging;
using Xunit;

namespace Tests.Parts
{
    public class MasterLoggingTests
    {
        [Fact]
        public void NestedSessionsAreWrittenPlainAndIndented()
        {
            var dir = Path.Combine(Path.GetTempPath(), "logs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var plain = Path.Combine(dir, "run.plain.log");
            var scoped = Path.Combine(dir, "run.scoped.log");
            // The stale text lets the test check that Start replaces the file instead of appending
            // to it.
            File.WriteAllText(plain, "left from an earlier run");

            MasterLogger.Log.Add("dropped_before_start");
            MasterLogger.Start(new[] { new FileListener(new PlainTextWriter(plain)), new FileListener(new IndentedTextWritter(scoped)) });
            MasterLogger.Sessions.Begin("build", ("project", "p1"));
            MasterLogger.Sessions.Begin("compile");
            MasterLogger.Log.Add("step", ("count", 3));
            MasterLogger.Sessions.End();
            // The End without arguments closed compile, the inner session. This End closes build
            // and adds result to build_end next to the project attribute given at Begin.
            MasterLogger.Sessions.End(("result", "ok"));
            MasterLogger.Logger.Stop();

            var plainLines = File.ReadAllLines(plain);
            Assert.DoesNotContain(plainLines, l => l.Contains("earlier run") || l.Contains("dropped_before_start"));
            Assert.Contains(plainLines, l => l.Contains("log_starting"));
            var buildEnd = Assert.Single(plainLines, l => l.Contains("build_end"));
            Assert.Contains("project: \"p1\"", buildEnd);
            Assert.Contains("duration_ms", buildEnd);
            Assert.Contains("result: \"ok\"", buildEnd);
            Assert.Contains(plainLines, l => l.Contains("compile_end"));

            var scopedLines = File.ReadAllLines(scoped);
            var step = scopedLines.Single(l => l.Contains("step"));
            var build = scopedLines.Single(l => l.Contains("build"));
            // Compares the column where each text begins: a deeper entry starts further to the
            // right.
            Assert.True(step.IndexOf("step") > build.IndexOf("build"), "a nested entry is indented deeper");
            Assert.Contains("duration_ms", build);

            Assert.Throws<InvalidOperationException>(() => MasterLogger.Start(Array.Empty<ILogListener>()));
        }
    }
}
