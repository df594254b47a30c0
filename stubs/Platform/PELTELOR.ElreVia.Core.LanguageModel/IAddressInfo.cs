// Stand-in for the host platform: where a referenced variable lies on the device, as the visualisation plug-ins are handed it (no member is called).
namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public interface IAddressInfo
    {
    }

    public interface IAddressInfo2 : IAddressInfo
    {
    }
}
