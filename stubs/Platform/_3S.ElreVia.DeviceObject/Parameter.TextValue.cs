// Stand-in for the host platform: a parameter's value as text, through the typed interface.
namespace _3S.ElreVia.DeviceObject
{
    public partial class Parameter : IParameter<string>
    {
    }
}
