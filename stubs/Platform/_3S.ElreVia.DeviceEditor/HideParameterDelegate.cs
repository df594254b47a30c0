// Stand-in for the host platform: tells a connector editor whether to hide a parameter.
namespace _3S.ElreVia.DeviceEditor
{
    public delegate bool HideParameterDelegate(int nParameterId, string[] componentPath);
}
