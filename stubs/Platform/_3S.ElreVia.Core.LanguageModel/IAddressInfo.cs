// Stand-in for the host platform: where a referenced variable lies on the device (no member is called).
namespace _3S.ElreVia.Core.LanguageModel
{
    public interface IAddressInfo
    {
    }
}
