// Stand-in for the host platform: the handler of the object manager's object events.
namespace _3S.ElreVia.Core.Objects
{
    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
}
