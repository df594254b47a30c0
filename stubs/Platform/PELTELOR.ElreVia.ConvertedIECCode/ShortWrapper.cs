// Stand-in for the host platform: the converted IEC code's by-reference INT, written by the callee.
namespace PELTELOR.ElreVia.ConvertedIECCode
{
    public class ShortWrapper
    {
        public short value;
    }
}
