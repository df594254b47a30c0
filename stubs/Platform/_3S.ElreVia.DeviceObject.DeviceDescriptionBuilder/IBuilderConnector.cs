// Stand-in for the host platform: a connector of a device description being built, with its parameters.
namespace _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder
{
    public interface IBuilderParameterContainer
    {
        IBuilderParameterSection AddParameterSection(IBuilderStringRef name);

        IBuilderParameter AddParameter(int nId, string stType, IBuilderStringRef name, IBuilderValueType valueType);
    }

    public interface IBuilderParameterSection : IBuilderParameterContainer
    {
    }

    public interface IBuilderConnector : IBuilderParameterContainer
    {
    }

    public interface IBuilderConnector2 : IBuilderConnector
    {
        void SetConnectorId(int nId);

        void SetConnectorRole(ConnectorRole role);

        void SetExplicit(bool bExplicit);

        void SetHostPath(int nHostPath);

        void SetInterfaceName(IBuilderStringRef name);

        IBuilderExtendedDriverInfo SetExtendedDriverInfo(bool bNeedsBusCycle);
    }

    public interface IBuilderConnector3 : IBuilderConnector2
    {
        void AddAdditionalInterface(string stInterface);
    }

    public interface IBuilderConnector4 : IBuilderConnector3
    {
        void AddShowEditor(string stEditor);

        void SetHideInStatusPage(bool bHide);
    }

    public interface IBuilderExtendedDriverInfo
    {
    }

    public interface IBuilderExtendedDriverInfo3 : IBuilderExtendedDriverInfo
    {
        IBuilderExtendedDriverInfo3 AddRequiredLib(string stLibName, string stVendor, string stVersion, string stIdentifier, string stPlaceholder);

        IBuilderExtendedDriverInfo3 AddFBInstance(string stType, string stName);

        IBuilderExtendedDriverInfo3 SetInitialize(string stMethod);
    }

    public interface IBuilderParameter
    {
        void AddCustomType(string stType);

        void SetAttributeChannel(ChannelType channel);

        void SetAttributeDownload(bool bDownload);

        void SetAttributeFunctional(bool bFunctional);

        void SetAttributeOfflineAccess(AccessRight access);

        void SetAttributeOnlineAccess(AccessRight access);

        void SetDescription(IBuilderStringRef description);
    }
}
