// Stand-in for the host platform: the login service; it tells when a compound login (login of several applications) starts and has finished.
namespace PELTELOR.ElreVia.OnlineCommands
{
    public delegate void CompoundLoginStartedHandler(object sender, LoginServiceEventArgs e);

    public delegate void CompoundAfterLoginFinishedHandler(object sender, LoginServiceEventArgs e);

    public interface ILoginService
    {
        event CompoundLoginStartedHandler CompoundLoginStarted;

        event CompoundAfterLoginFinishedHandler CompoundAfterLoginFinished;
    }
}
