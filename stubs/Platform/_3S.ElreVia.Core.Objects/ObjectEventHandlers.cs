// Stand-in for the host platform: the handlers of the object manager's events.
namespace _3S.ElreVia.Core.Objects
{
    public delegate void ObjectRemovedEventHandler(object sender, ObjectRemovedEventArgs e);

    public delegate void ObjectRenamingEventHandler(object sender, ObjectRenamingEventArgs e);

}
