// Stand-in for the host platform: a plug-in's OEM customization values by section and key.
namespace _3S.ElreVia.Core
{
    public interface IOEMCustomizationProvider
    {
        object GetValue(string section, string key);
    }
}
