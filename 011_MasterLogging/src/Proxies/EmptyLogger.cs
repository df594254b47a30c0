/*
 * No-op ILogger held by MasterLogger until Start replaces it.
 */
namespace MasterLogging.Proxies
{
    internal class EmptyLogger : ILogger
    {
        public void AddListener(ILogListener listener)
        {
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
