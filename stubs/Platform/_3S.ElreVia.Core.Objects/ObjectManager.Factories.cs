// Stand-in for the host platform: the object manager's factories (the `system` script driver lists them).
namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        public IObjectFactoryManager ObjectFactoryManager { get; } = new ObjectFactoryManager();
    }
}
