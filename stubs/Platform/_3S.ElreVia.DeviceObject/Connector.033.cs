// Stand-in for the host platform: the custom items of a connector.
namespace _3S.ElreVia.DeviceObject
{
    public partial class Connector
    {
        public CustomItemList CustomItems { get; } = new CustomItemList();

        ICustomItemList IConnector.CustomItems => CustomItems;
    }
}
