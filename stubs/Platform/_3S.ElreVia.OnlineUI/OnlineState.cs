// Stand-in for the host platform: the online state a device editor is shown in.
namespace _3S.ElreVia.OnlineUI
{
    public class OnlineState
    {
    }
}
