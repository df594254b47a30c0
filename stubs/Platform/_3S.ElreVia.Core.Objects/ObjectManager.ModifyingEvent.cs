// Stand-in for the host platform: the object manager also answers as the version 048 resolves.
namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager : IObjectManager12
    {
        /// <summary>Raised when an object is taken for modification, before it is changed.</summary>
        public event ObjectEventHandler ObjectModifying;
    }
}
