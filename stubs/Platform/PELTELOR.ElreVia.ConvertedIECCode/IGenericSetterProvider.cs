// Stand-in for the host platform: an object of the converted IEC code whose members are set by their key.
namespace PELTELOR.ElreVia.ConvertedIECCode
{
    public interface IGenericSetterProvider
    {
        void SetValueGeneric(string stKey, object value);
    }
}
