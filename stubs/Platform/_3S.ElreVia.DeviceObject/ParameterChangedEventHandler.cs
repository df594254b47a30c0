// Stand-in for the host platform: the handler of the change of a parameter.
namespace _3S.ElreVia.DeviceObject
{
    public delegate void ParameterChangedEventHandler(object sender, ParameterChangedEventArgs e);
}
