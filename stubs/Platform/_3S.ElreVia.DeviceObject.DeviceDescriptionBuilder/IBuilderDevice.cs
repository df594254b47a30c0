// Stand-in for the host platform: the device of a device description being built, its adapters and connectors.
namespace _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder
{
    public interface IBuilderAdapter
    {
    }

    public interface IBuilderSlotAdapter : IBuilderAdapter
    {
    }

    public interface IBuilderVarAdapter : IBuilderAdapter
    {
        void SetMax(int nMax);
    }

    public interface IBuilderDevice
    {
        IBuilderConnector AddConnector(int nModuleType, string stInterface, IBuilderAdapter adapter);
    }

    public interface IBuilderDevice2 : IBuilderDevice
    {
        IBuilderSlotAdapter CreateSlotAdapter(int nCount, bool bAllowEmpty);

        IBuilderVarAdapter CreateVarAdapter();
    }
}
