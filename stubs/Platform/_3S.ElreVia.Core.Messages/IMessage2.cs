// Stand-in for the host platform: a message with its own text colour.
using System.Drawing;

namespace _3S.ElreVia.Core.Messages
{
    public interface IMessage2 : IMessage
    {
        Color FontColor { get; }
    }
}
