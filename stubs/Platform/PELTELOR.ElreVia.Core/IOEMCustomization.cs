// Stand-in for the host platform: the OEM customization values by section and key, as the PELTELOR plug-ins read
// them (the engine hands the same values as its _3S customization).
namespace PELTELOR.ElreVia.Core
{
    public interface IOEMCustomization
    {
        object GetValue(string section, string key);

        bool HasValue(string section, string key);

        bool GetBoolValue(string section, string key);
    }
}
