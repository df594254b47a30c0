// Stand-in for the host platform: the pieces of a device description being built (strings, files, types, values).
namespace _3S.ElreVia.DeviceObject.DeviceDescriptionBuilder
{
    public interface IBuilderStringRef
    {
    }

    public interface IBuilderFileRef
    {
    }

    public interface IBuilderValueType
    {
        void SetDefaultValue(string stValue);

        void AddElementValue(string stElement, string stValue);
    }

    public interface IBuilderStructComponent
    {
        void SetDescription(IBuilderStringRef description);
    }

    public interface IBuilderStructType
    {
        IBuilderStructComponent AddComponent(string stIdentifier, string stType, IBuilderValueType valueType, IBuilderStringRef visibleName);
    }

    public interface IBuilderEnumType
    {
        void AddEnum(string stIdentifier, IBuilderValueType value, IBuilderStringRef visibleName);
    }

    public interface IBuilderDeviceIdentification
    {
    }

    public interface IBuilderDeviceInfo
    {
        void AddFileRef(string stKey, IBuilderFileRef fileRef);
    }
}
