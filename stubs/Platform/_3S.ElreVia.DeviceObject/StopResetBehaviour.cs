// Stand-in for the host platform: what outputs do when the PLC stops.
namespace _3S.ElreVia.DeviceObject
{
    public enum StopResetBehaviour
    {
        KeepCurrentValues = 0,
        SetToDefault = 1,
        ExecuteProgram = 2
    }
}
