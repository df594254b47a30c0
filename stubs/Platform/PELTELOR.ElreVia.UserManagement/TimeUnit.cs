// Stand-in for the host platform: the unit of a user group's log-off time.
namespace PELTELOR.ElreVia.UserManagement
{
    public enum TimeUnit
    {
        millisecond,
        second,
        minute,
        hour
    }
}
