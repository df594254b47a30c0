// Stand-in for the host platform: the diagnosis kind of a parameter.
namespace _3S.ElreVia.DeviceObject
{
    public enum DiagType
    {
        NoDiag = 0,
        Diag = 1,
        DiagAck = 2
    }
}
