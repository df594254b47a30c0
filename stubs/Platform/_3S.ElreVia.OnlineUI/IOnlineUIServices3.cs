// Stand-in for the host platform: the online services of the user interface, as 048 (Evsatro.DiagramEditor) resolves them through its AP.
namespace _3S.ElreVia.OnlineUI
{
    public interface IOnlineUIServices3 : IOnlineUIServices
    {
    }
}
