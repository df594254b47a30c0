// Stand-in for the host platform: the frame version 048 casts to, which tells that a view is closing.
namespace _3S.ElreVia.Core.Views
{
    public interface IFrame4 : IFrame
    {
        /// <summary>Told before an open view closes; a handler may keep it open.</summary>
        event ViewCancelEventHandler ViewClosing;

        /// <summary>Told when a view has been opened.</summary>
        event ViewEventHandler ViewOpened;
    }
}
