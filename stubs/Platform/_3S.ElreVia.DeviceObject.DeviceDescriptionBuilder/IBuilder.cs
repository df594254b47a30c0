// Stand-in for the host platform: the device description builder, which writes a device description file.
using System.IO;

namespace _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder
{
    public interface IBuilder
    {
        IBuilderFileRef AddFileRef(string stLanguage, string stNamespace, string stIdentifier, string stFileName);

        IBuilderValueType CreateValueType(string stType);
    }

    public interface IBuilder2 : IBuilder
    {
        IBuilderStringRef AddStringRef(string stLanguage, string stIdentifier, string stText);

        IBuilderStructType AddStructType(string stName);

        IBuilderEnumType AddEnumType(string stName, string stBaseType);

        void SetStringsNamespace(string stNamespace);

        void SetTypesNamespace(string stNamespace);

        void SetFilesNamespace(string stNamespace);

        void BuildDeviceDescription(Stream stream);
    }

    public interface IBuilder3 : IBuilder2
    {
        IBuilderDeviceIdentification CreateDeviceIdentification(int nType, string stId, string stVersion);

        IBuilderDeviceInfo CreateDeviceInfo(IBuilderStringRef name, IBuilderStringRef description, IBuilderStringRef vendor, string stOrderNumber, IBuilderFileRef image, IBuilderFileRef icon, IBuilderStringRef instanceName);

        IBuilderDevice2 CreateDevice2(bool bHideInCatalogue, IBuilderDeviceIdentification identification, IBuilderDeviceInfo info);
    }
}
