// Stand-in for the host platform: the in-memory object manager's property event (the stand-in
// changes no object properties, so ObjectPropertyModified is not raised; RemoveObject is in ObjectManager.cs).
namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        public event ObjectPropertyEventHandler ObjectPropertyModified;
    }
}
