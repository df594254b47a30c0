/*
 * Lifecycle of a logger: Start initialises its listeners, and Stop flushes pending entries and
 * finishes them.
 */
using System.Diagnostics.CodeAnalysis;

namespace MasterLogging
{
    public interface ILogger
    {
        void AddListener(ILogListener listener);

        void Start();

        [SuppressMessage("Naming", "CA1716:Identifiers should not match keywords", Justification = "'Stop' is not C# keyword.")]
        void Stop();
    }
}
