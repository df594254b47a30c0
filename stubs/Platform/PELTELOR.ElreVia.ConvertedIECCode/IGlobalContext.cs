// Stand-in for the host platform: the global context that the converted IEC code of a visualisation
// hands to every element call.
namespace PELTELOR.ElreVia.ConvertedIECCode
{
    public interface IGlobalContext
    {
    }
}
