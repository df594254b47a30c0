// Stand-in for the host platform: the OEM customization values by section and key.
namespace _3S.ElreVia.Core
{
    public interface IOEMCustomization
    {
        object GetValue(string section, string key);

        string ProductPathComponent { get; }

        bool HasValue(string section, string key);

        bool GetBoolValue(string section, string key);

        bool GetBoolValue(string section, string key, bool bDefault);
    }
}
