// Stand-in for the host platform: the frame version 048 casts to; no member of its own is called yet.
namespace _3S.ElreVia.Core.Views
{
    public interface IFrame4 : IFrame
    {
    }
}
