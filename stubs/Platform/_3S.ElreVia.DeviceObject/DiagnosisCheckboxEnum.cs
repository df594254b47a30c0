// Stand-in for the host platform: how the diagnosis check box of a device is shown.
namespace _3S.ElreVia.DeviceObject
{
    public enum DiagnosisCheckboxEnum
    {
        Enable = 0,
        Disable = 1,
        Hide = 2
    }
}
