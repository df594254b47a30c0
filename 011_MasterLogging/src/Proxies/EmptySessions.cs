/*
 * No-op ISessions that MasterLogger exposes until a real logger starts.
 */
namespace MasterLogging.Proxies
{
    internal class EmptySessions : ISessions
    {
        public void Begin(string tag, params LogProperty[] properties)
        {
        }

        public void End(params LogProperty[] properties)
        {
        }
    }
}
