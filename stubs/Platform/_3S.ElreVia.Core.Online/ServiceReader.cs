// Stand-in for the host platform: the answer of a custom service, as the device gave it.
namespace _3S.ElreVia.Core.Online
{
    public class ServiceReader : IServiceReader
    {
        private readonly byte[] _content;

        public ServiceReader(byte[] content)
        {
            _content = content;
        }

        public byte[] GetContent() => _content;

        /// <summary>A custom service answers with plain content, without tags.</summary>
        public System.Collections.IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}
