// Stand-in for the host platform: a service 048 (Evsatro.DiagramEditor) resolves through its AP; no member of it is called yet.
namespace _3S.ElreVia.OnlineCommands
{
    public interface ILoginService2
    {
    }
}
